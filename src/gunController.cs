using UnityEngine;

/// <summary>
/// Handles fire rate and aim transitions. It reads weapon stats from a PlayerManager on a parent
/// object.
/// </summary>
public class gunController : MonoBehaviour
{
    //recolha do player manager para os bonus das armas
    PlayerManager playerManager;

    //transform da arma principal(modelo 3d)
    private Transform gunTransform;

    //Camera principal do jogador
    Camera mainCam;

    [Header("Tranforms dos marcadores")]
    //posiçao que a arma assume ai nao estar a apontar
    public Transform sideMarker;
    //posiçao que a arma assume a quere apontar
    public Transform aimMarker;

    //booleano para verificar se esta ou nao a apontar
    private bool isAiming;

    //variaveis para os dados da arma 
    [Header("Base charge Time")]
    public float baseChargeTime;
    private int weaponD;
    private int weaponR;
    private int weaponS;
    private float chargeTime;
    private float fireReadyIn; //tempo ate recarregar arma

    //velocidade com que arma se mexe entre posiçoes
    public float gunMoveSpeed = 2.0f;

    //velocidade da transiçao do FOV
    public float camZoomSpeed = 2f;
    //FOV mais baixo que a arma tentara atingir
    [Header("FieldOfView Minimo")]
    public float minFOV = 30;

    //FOV da arma em descanso
    private float resetFOV = 60;

    void Start()
    {
        // The Camera and PlayerManager must sit on parent objects; Start throws if either is
        // missing.
        mainCam = GetComponentInParent<Camera>();
        gunTransform = GetComponent<Transform>();
        playerManager = gameObject.GetComponentInParent<PlayerManager>();

        setWeaponValues();

        fireReadyIn = 0;
    }

    void Update()
    {
        gunCommand();
        Adjusts();
    }


    //comandos para contolar arma
    private void gunCommand()
    {
        //rotina se o butao direito do rato estiver a ser presionado (aim comand)
        if (Input.GetMouseButton(1))
        {
            isAiming = true;
        }
        else
        {
            isAiming = false;
        }

        //dimunui o tempo para disparar novamente
        if(fireReadyIn>0f)
        {
            fireReadyIn = fireReadyIn - Time.deltaTime;
        }
        else
        {
            fireReadyIn = 0f;
        }

        //veririfica se o tempo ja chegou a zero
        if(Input.GetMouseButton(0)&&fireReadyIn==0)
        {
           FireGun();
        }
    }

    //metodo que faz a arma disparar
    void FireGun()
    {
        playerManager.playerShoot();
        // Holding the left button fires once every chargeTime seconds.
        fireReadyIn = chargeTime;
    }

    //metodo para as transiçoes da arma e foco da camera
    void Adjusts()
    {
        //caso nenhum comando esteja a ser a presionado a arma fica em espera numa posiçao fixa
        if (!isAiming)
        {
            // Lerp only nears the target, so within 0.001 the position snaps to the marker to stop
            // endless tiny moves.
            if (Vector3.Distance(gunTransform.position, sideMarker.position) > 0.001f)
            {
                gunTransform.position = Vector3.Lerp(gunTransform.position, sideMarker.position, Time.deltaTime * gunMoveSpeed);
            }
            else
            {
                gunTransform.position = sideMarker.position;
            }
            if(mainCam.fieldOfView<resetFOV)
            {
                mainCam.fieldOfView = Mathf.Lerp(mainCam.fieldOfView, resetFOV, Time.deltaTime*camZoomSpeed);
            }
            else
            {
                mainCam.fieldOfView = resetFOV;
            }
        }
        else
        {
            //caso esteja a ser presionado a arma transiciona para posiçao aim(olhar atraves da arma) 
            if (Vector3.Distance(gunTransform.position, aimMarker.position) > 0.001f)
            {
                gunTransform.position = Vector3.Lerp(gunTransform.position, aimMarker.position, Time.deltaTime * gunMoveSpeed);
            }
            else
            {
                gunTransform.position = aimMarker.position;
            }
            if (mainCam.fieldOfView > minFOV)
            {
                mainCam.fieldOfView = Mathf.Lerp(mainCam.fieldOfView, minFOV, Time.deltaTime * camZoomSpeed);
            }
            else
            {
                mainCam.fieldOfView = minFOV;
            }
        }
    }
    //metodo para obter o tempo de recarregamento
    void GetGunFR()
    {
        // With D=1, R=1 and S=1 and a base of 0.5, chargeTime is 0.5 + 2 - 2 = 0.5. High S can
        // make it zero or negative, and then it fires every frame.
        chargeTime = baseChargeTime +(weaponD+weaponR)-(weaponS*2);
    }

    //metodos acessores
    public bool getIsAiming
    {
        get { return isAiming; }
    }

    //atualiza valores do FR
    public void setWeaponValues()
    {
        playerManager.getWeaponStatus(ref weaponD, ref weaponR, ref weaponS);
        GetGunFR();

    }
}
