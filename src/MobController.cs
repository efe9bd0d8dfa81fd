using UnityEngine;

/// <summary>
/// Health starts at maxHP in Awake. Nothing shown lowers it.
/// </summary>
public class MobController : MonoBehaviour
{
    private bool isAlive;
    [Header("Vida maxima")]
    public int maxHP;
    private float hp;

    void Awake()
    {
        isAlive = true;
        // maxHP is read in Awake, so values set on the component later are not applied to hp.
        hp = maxHP;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //getter da vida do mob
    public float getMobHp
    {
        get { return hp;  }
    }
}
