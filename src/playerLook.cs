using UnityEngine;

public class playerLook : MonoBehaviour
{
    //input para a rotaçao horizontal
    public string mouseXInputName;

    //input para a rotaçao verical
    public string mouseYInputName;

    //sensibilidade do rato
    public float mouseSensitivity;

    //angulos para a rotaçao vertical minimo e maximo
    public float minXAxisAngle;
    public float maxXAxisAngle;
    /// <summary>
    /// This is the running pitch total, kept to compare against the angle limits.
    /// </summary>
    private float xAxisClamp;

    //body do player
    public Transform playerBody;

    void Awake()
    {
        LockCursor();
        xAxisClamp = 0f;
    }

    void Update()
    {
        cameraRotation();
    }

    //Prende o cursor á janela e esconde-o
    void LockCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    //metodo que faz a camera rodar
    void cameraRotation()
    {
        //rotaçao horizonta(relativo a cada eixo)
        float rotAmountX = Input.GetAxis(mouseXInputName) * mouseSensitivity * Time.deltaTime;

        //rotaçao vertical(relativo a cada eixo)
        float rotAmountY = Input.GetAxis(mouseYInputName) * mouseSensitivity * Time.deltaTime;

        //movimento vertical(mantendo assim a camera atras do jogador)
        xAxisClamp += rotAmountY;

        // At a limit the total is clamped and this frame's pitch step is cut by the overshoot, so the
        // camera stops exactly at the bound.
        if(xAxisClamp>maxXAxisAngle)
        {
            rotAmountY -= xAxisClamp - maxXAxisAngle;
            xAxisClamp = maxXAxisAngle;
        }
        else if(xAxisClamp< minXAxisAngle)
        {
            rotAmountY -= xAxisClamp - minXAxisAngle;
            xAxisClamp = minXAxisAngle;
        }


        //botao vertical roda vertical do player
        transform.Rotate(Vector3.left * rotAmountY);

        //botao horizontal roda horizontal do player
        playerBody.Rotate(Vector3.up * rotAmountX);

    }

}
