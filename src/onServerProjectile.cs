using UnityEngine;

/// <summary>
/// Server-side hit detection. The component removes its own object on clients, so only the server
/// registers hits.
/// </summary>
public class onServerProjectile : MonoBehaviour
{
    public bool isServer;

    //para aceder as propriedades do projetil
    baseProjectileBehavior mainProjectileBehavior;

    //confirmaçao de bala bateu em algo
    private bool hasCollided;

    //objeto que o projectil colide
    private GameObject objCollided;

    void Start()
    {
        mainProjectileBehavior = GetComponentInParent<baseProjectileBehavior>();
        // The parent's isServer is copied in its own Start. If this Start runs first, it can read
        // the default false.
        isServer = mainProjectileBehavior.GetServerConfirmation;
        //destroi o object caso este componente seja processado no cliente
        if(!isServer)
        {
            Destroy(gameObject);
        }
        hasCollided = false;
    }

    void Update()
    {
        // Once a hit is set, the projectile is disabled every frame from then on.
        if(hasCollided)
        {
            mainProjectileBehavior.collisionDetected();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
            //detecçao de um ID do player
            if (other.tag == "Player")
            {
                // Hits on the shooter are ignored by comparing player IDs. Because the IDs come
                // from the player count, two players can share an ID.
                if(other.GetComponent<PlayerManager>().getPlayerID != mainProjectileBehavior.shootByPlayerID)
                {
                    hasCollided = true;
                    objCollided = other.GetComponent<Transform>().gameObject;
                    Debug.Log(objCollided.name + " by playerID " + mainProjectileBehavior.shootByPlayerID);
                }
            }
            else if(other.tag != "playerProjectile" )
            {
                hasCollided = true;
                objCollided = other.GetComponent<Transform>().gameObject;
                Debug.Log(objCollided.name + " by playerID " + mainProjectileBehavior.shootByPlayerID);
            }
    }
}
