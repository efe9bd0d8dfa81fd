using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sets up one networked player. Only the local instance keeps its camera and input scripts
/// enabled.
/// </summary>
public class PlayerManager : NetworkBehaviour
{
    //mesh do jogador para o dar esconder quando o jogador for local
    private MeshRenderer playerBody;

    //cameras
    private Camera playerCamera;

    //scripts
    private playerMove playerMoveScript;
    private playerLook playerLookScript;
    private gunController gunControllerScript;

    //player ou nao
    private bool localPlayer;

    //objeto contendo as estatisticas do jogador
    private Status playerStats;

    [Header("ID do jogador")]
    public int playerID;


    //transforms da saida das balas
    [Header("Saida da bala")]
    public Transform[] gunBarrelsTransform;

    //prefabs das balas e outros a ser usados
    [Header("Prefabs de projecteis")]
    public GameObject[] projectilesPrefabs;

    //efeito a ser instanciado quando uma bala for disparada
    [Header("Efeito ao disparar")]
    public GameObject[] gunFireEffects;

    void Awake()
    {
        playerStats = new Status();

        //teste antes da implementaçao de ler dos ficheiros
        playerStats.GetSetWeaponD = 1;
        playerStats.GetSetWeaponR = 1;
        playerStats.GetSetWeaponS = 1;
        playerStats.GetSetPlayerHp = 100;
        playerStats.GetSetPlayerPosition = Vector3.zero;

        // The ID is the number of players plus one at Awake on each machine. Clients can work this
        // out differently from the server, and the server's value is the one written onto
        // projectiles.
        playerID = NetworkManager.singleton.numPlayers+1;
        
    }

    private void Start()
    {
        localPlayer = isLocalPlayer;

        //obter a conponente da body para a esconder
       foreach(var c in GetComponentsInChildren<MeshRenderer>())
        {
            // The body is found by the exact child name "playerBody". If no child has that name,
            // playerBody stays null and Start throws.
            if(c.gameObject.name == "playerBody")
            {
                playerBody = c;
                break;
            }
        }

        playerCamera = GetComponentInChildren<Camera>();
       
        //retirar os controles da camera que nao sao local player
        playerMoveScript = GetComponent<playerMove>();
        playerLookScript = GetComponentInChildren<playerLook>();
        gunControllerScript = GetComponentInChildren<gunController>();

        if (localPlayer == true)
        {
            // The local player's own body is hidden so it does not block its first-person camera.
            playerBody.enabled = false;
        }
        else if(localPlayer != true)
        {
            playerBody.enabled = true;
        }

        // Only the local player keeps an active camera and input scripts. Otherwise every client
        // would control or view every player.
        playerCamera.enabled = localPlayer;

        playerMoveScript.enabled = localPlayer;
        playerLookScript.enabled = localPlayer;
        gunControllerScript.enabled = localPlayer;
    }

    public bool getLocalConfirmation
    {
        get { return localPlayer; }
    }

    //pedido para atualizar os bonus da arma do player
    public void getWeaponStatus(ref int d, ref int r, ref int s)
    {
        d = playerStats.GetSetWeaponD;
        r = playerStats.GetSetWeaponR;
        s = playerStats.GetSetWeaponS;

    }

    //acessos para caracteristicas do jogador
    public int getPlayerID
    {
        get { return playerID;  }
    }
   


    //funçao para o jogador disparar
    public void playerShoot()
    {
        CmdBulletSpawn();
    }

    //Comando que cria uma bala
    [Command]
    void CmdBulletSpawn()
    {
        var flashEffect = Instantiate(gunFireEffects[0], gunBarrelsTransform[0].position, gunBarrelsTransform[0].rotation);
        NetworkServer.Spawn(flashEffect);

        var projectile = Instantiate(projectilesPrefabs[0], flashEffect.transform.position, flashEffect.transform.rotation);

        //define caracteristicas relativas ao player nas caracteristicas do projetil
        projectile.GetComponent<baseProjectileBehavior>().shootByPlayerID = playerID;
       
        NetworkServer.Spawn(projectile.gameObject);
    }
}

/// <summary>
/// Plain stats holder with no checks on its values.
/// </summary>
class Status
{
    //estatisticas de jogador
    private int weaponD;
    private int weaponR;
    private int weaponS;
    private float playerHP;
    private Vector3 playerPos;

    // Ações de leitura e escrita
    public int GetSetWeaponD
    {
        get { return weaponD; }
        set { weaponD = value; }
    }
    public int GetSetWeaponR
    {
        get { return weaponR; }
        set { weaponR = value; }
    }
    public int GetSetWeaponS
    {
        get { return weaponS; }
        set { weaponS = value; }
    }

    public float GetSetPlayerHp
    {
        get { return playerHP; }
        set { playerHP = value; }
    }
    public Vector3 GetSetPlayerPosition
    {
        get { return playerPos; }
        set { playerPos = value; }
    }
  
}
