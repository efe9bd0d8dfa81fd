using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class playerMove : MonoBehaviour
{

    //movimento lateral do jogador
    public string horizontalInputName;

    //movimento longitudinal do jogador
    public string verticalInputName;

    //velocidade do movimento do jogador
    public float moveSpeed;

    //speedmultiplier (padrao 1 ficara alterado quando for pressionado a tecla para correr)
    public float speedMulti = 1.5f;
    private float speedMultiplier;

    //componente que faz o jogador mover se
    private CharacterController charController;

    //referencia ao controlo da arma
    private gunController gunController;

    //booleana que verifia se o jogador esta em movimento(necessario para a func do pulo)
    private bool isJumping;

    //curva que controla os valores que afetam o movimento do pulo consuante o tempo que passa a o inicio do pulo
    public AnimationCurve jumpFallOff;

    //multiplicador de forÇa aplicada no pulo
    public float jumpMultiplier;

    //tecla para fazer o pulo
    public KeyCode jumpKey;


    void Awake()
    {
        charController = GetComponent<CharacterController>();
        gunController = GetComponentInChildren<gunController>();
    }

    void Update()
    {
        playerMovement();
    }

    //metodo de controlo do jogador
    private void playerMovement()
    {
        // Aiming overrides sprint. The multiplier is speedMulti for sprinting, 0.75 while aiming
        // and 1 otherwise.
        if(Input.GetKey(KeyCode.LeftShift)&& !gunController.getIsAiming)
        {
            speedMultiplier = speedMulti;
        }
        else if(gunController.getIsAiming)
        {
            speedMultiplier = 0.75f;
        }
        else
        {
            speedMultiplier = 1;
        }

        //obtençao do imput para o movimento longitudinal(frente/tras)
        float vertMovement = Input.GetAxis(verticalInputName) * moveSpeed * speedMultiplier;

        //obtençao do input para o movimento horizontal(lateral no eixo do jogador)
        float horiMovement = Input.GetAxis(horizontalInputName) * moveSpeed * speedMultiplier;

        //Calculos para fazer o movimento da personagem
        Vector3 forwardMovement = transform.forward * vertMovement;
        Vector3 rightMovement = transform.right * horiMovement;

        // SimpleMove applies gravity and ignores the y part, so the jump coroutine raises the
        // player with Move instead.
        charController.SimpleMove(forwardMovement + rightMovement);

        JumpInput();
    }

    //botao que faz o jogador pular
    private void JumpInput()
    {
        // isJumping blocks a second coroutine until the one running finishes.
        if(Input.GetKeyDown(jumpKey)&&!isJumping)
        {
            isJumping = true;
            StartCoroutine(JumpEvent());
        }
    }

    //executa a curva do pulo
    private IEnumerator JumpEvent()
    {
        //para n deslizar nas superficies mais inclinadas
        charController.slopeLimit = 90.0f;

        //tempo que o jogador está no ar (~duraçao do pulo)
        float timeInAir = 0f;

        do
        {
            //pega no valor da animationCurbe de acordo com o tempo que passa no ar
            float jumpForce = jumpFallOff.Evaluate(timeInAir);

            //movimenta o jogador na vertical
            charController.Move(Vector3.up * jumpForce * jumpMultiplier * Time.deltaTime);

            //aumenta o tempo no ar
            timeInAir += Time.deltaTime;

            yield return null;
        } while (!charController.isGrounded && (charController.collisionFlags & CollisionFlags.Above) == 0);

        //volta a ativar o slope limit depois da func terminar
        charController.slopeLimit = 45.0f;

        //avisa que o pulo acabou para outra ser executada
        isJumping = false;
    }

}
