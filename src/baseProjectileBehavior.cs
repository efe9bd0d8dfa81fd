using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Moves the projectile forward and marks it disabled after a hit or once it has travelled
/// maxRange. The disable flag is synced from the server.
/// </summary>
public class baseProjectileBehavior : NetworkBehaviour
{
    //confirmaçao para a bala ser destruida no cliente devido a sincronizaçao de estado (nao destruida no servidor)
    private bool onServerBool;

    //Serve para guardar a informaçao que a bala ja bateu ou ja viajou muito, e esta para ser destruida
    [SyncVar]
    private bool isEnable;

    [Header("velocidade do Projectil")]
    public float baseSpeed = 10.0f;
    [Header("Velocidade de rotaçao")]
    public float angularVelocity = 3.0f;

    //Dano dado pela bala
    [Header("Dano")]
    public float projectileDamage;

    //para a bala detetar se ja andou mais que o maxRange
    private Vector3 oldPosition;

    //transform da bala
    private Transform projectileTranform;

    //o maximo range que a bala pode viajar
    [Header("Distancia maxima")]
    public float maxRange;
    //range percorrido atualmente
    private float traveledDistance;

    //ID do jogador que disparou o projectil
    private int shooterID;

    void Start()
    {
        onServerBool = isServer;
        // This runs on clients too, but isEnable is a SyncVar, so the server's value overwrites
        // the client's.
        isEnable = true;
        projectileTranform = transform;
        oldPosition = projectileTranform.position;
        traveledDistance = 0;
    }

    void Update()
    {
        if (!isEnable)
        {
            // While a child TrailRenderer still exists the object stays put, frozen. It is
            // destroyed once no trail remains.
            if (GetComponentInChildren<TrailRenderer>() == null)
            {
                Destroy(gameObject);
            }
            else
            {
                return;
            }
        }
            
        projectileTranform.position =  projectileTranform.position + projectileTranform.forward * baseSpeed * Time.deltaTime;
        projectileTranform.Rotate(0,0,angularVelocity,Space.Self);

        CalculateTraveledDistance();

    }

    //Define a direçao da bala, neste projeto é semptre para a frente
    public void SetDirection(Vector3 dir)
    {
        transform.forward = dir;
    }


    //Calcula o range ja percorrido
    private void CalculateTraveledDistance()
    {
        // Distance adds up frame by frame. At a baseSpeed of 10 and a maxRange of 50 it stops
        // after about 5 seconds.
        traveledDistance += Vector3.Distance(oldPosition, projectileTranform.position);
        oldPosition = projectileTranform.position;
        if( traveledDistance >= maxRange)
        {
            isEnable = false;
        }
    }

    //acessos
    public bool GetServerConfirmation
    {
        get { return onServerBool; }
    }

    public bool GetProjectileEnable
    {
        get { return isEnable; }
    }

    public Vector3 GetCurrentPosition
    {
        get { return projectileTranform.position; }
    }

    public Vector3 GetOldPosition
    {
        get { return oldPosition; }
    }

    public void collisionDetected()
    {
        isEnable = false;
    }


    //getter e setter para o playerid
    public int shootByPlayerID
    {
        get { return shooterID ; }
        set { shooterID = value; }
    }
}
