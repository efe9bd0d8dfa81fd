// Stand-in for the Unity engine (not Unity itself): its old networking layer and UI text, with no sockets.
// Host and dedicated server run in this process; a client has no server to reach here and says so.
using System;

namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;

        public int networkPort;
        public string networkAddress = "localhost";
        public GameObject playerPrefab;
        public int numPlayers { get; private set; }
        // "address:port" once a client has been started.
        public string clientAddress { get; private set; }

        protected void Awake() { singleton = this; }

        public void StartServer() { NetworkServer.active = true; }

        public void StartHost()
        {
            StartServer();
            AddPlayer(Vector3.zero, true);
        }

        public void StartClient()
        {
            clientAddress = networkAddress + ":" + networkPort;
            Debug.Log("Client started for " + clientAddress + " (no server to reach here)");
        }

        // The player of a client that joined the running server; null while no server runs.
        public GameObject AddRemotePlayer(Vector3 position)
        {
            return NetworkServer.active ? AddPlayer(position, false) : null;
        }

        GameObject AddPlayer(Vector3 position, bool local)
        {
            var player = Instantiate(playerPrefab, position, Quaternion.identity);
            foreach (var b in player.GetComponentsInChildren<NetworkBehaviour>())
            {
                b.isServer = true;
                b.isLocalPlayer = local;
            }
            numPlayers++;
            return player;
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isServer { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
    }

    public static class NetworkServer
    {
        public static bool active { get; internal set; }

        // Marks the object's network scripts as on the server.
        public static void Spawn(GameObject obj)
        {
            foreach (var b in obj.GetComponentsInChildren<NetworkBehaviour>()) b.isServer = true;
        }
    }

    public class CommandAttribute : Attribute { }
    public class SyncVarAttribute : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
