using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Each start method sets the port (and the address for a client) on the singleton before starting,
/// so the values must be ready first.
/// </summary>
public class NetworkManager_custom : NetworkManager
{
    //texto do IP para a conecçao aos servidores
    public Text ipText;

    //porta de conexao
    public int port = 7777;


    //corre um servidor no pc local
    public void StartupHost()
    {
        setPort();
        singleton.StartHost();
    }
    //conecta a um servidor pre ecistente
    public void JoinGame()
    {
        setIpAddress();
        setPort();
        singleton.StartClient();
    }
    //Servidor dedicado
    public void ServerSetUp()
    {
        setPort();
        singleton.StartServer();
    }


    //define a porta
    private void setPort()
    {
        singleton.networkPort = port;
    }

    //define o ip
    private void setIpAddress()
    {
        // The address is taken straight from the UI text field with no checking.
        singleton.networkAddress = ipText.text;
    }
}
