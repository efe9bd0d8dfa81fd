using UnityEngine;

/// <summary>
/// Removes its own GameObject once the ParticleSystem has no live particles, so the system must not
/// loop.
/// </summary>
public class flareBehavior : MonoBehaviour
{
    private ParticleSystem system;

    // Start is called before the first frame update
    void Start()
    {
        system = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if(!system.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
