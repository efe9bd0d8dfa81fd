using UnityEngine;

/// <summary>
/// Menu button handlers. They find the objects "NetworkManager" and "optionsInterface" by name in
/// Awake.
/// </summary>
public class menuButtonsActions : MonoBehaviour
{
    //obtes as referencias para os comandos da rede
    private NetworkManager_custom nM;
    private GameObject optionTab;
    private bool optionsOpened;

    void Awake()
    {
        //referencia ao networkmanager
        nM = GameObject.Find("NetworkManager").GetComponent<NetworkManager_custom>();
        // GameObject.Find skips inactive objects, so the options panel must start active to be
        // found.
        optionTab = GameObject.Find("optionsInterface");
        optionsOpened = false;
        // The menu frees and shows the cursor, since playerLook locks it.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    void Update()
    {
        // The panel's active state is set every frame from the flag, so other changes to it get
        // overwritten.
        optionTab.SetActive(optionsOpened);
    }
    //botao para hostar
    public void onPlayClick()
    {
        nM.StartupHost();
    }

    //botao para connectar
    public void onConnectClick()
    {
        nM.JoinGame();
    }

    //botao para as opçoes
    public void onOptionsClick()
    {
        if(optionsOpened)
        {
            optionsOpened = false;
        }
        else
        {
            optionsOpened = true;
        }
    }
    //botao para criar um servidor dedicado
    public void onStartServerClick()
    {
        nM.ServerSetUp();
    }
    //botao para sair do jogo
    public void onQuitClick()
    {
        Debug.Log("Aplicaçao terminada!");
        Application.Quit();
    }

}
