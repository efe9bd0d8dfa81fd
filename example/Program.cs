// The start: builds the scene, then takes one line of standard input a frame and prints what the screen would show.
// Words: play, connect, server, options, quit (menu clicks); ip TEXT (types the IP); join X Z (a client joins);
// held in the frame: w a s d, shift, space, lmb, rmb, mouse DX DY; xN repeats the frame N times.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

// Show reads NetworkManager.singleton, which is set when a manager's Awake runs, so one frame is
// stepped before the first Show.
var scene = GameScene.Build();
int frame = 0;
Engine.Step();
Show();
string line;
// Ends at the end of input or once a quit click has set Application.quitRequested.
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Each line starts from one frame and zero movement; nothing typed on an earlier line carries
    // over.
    int frames = 1;
    float vertical = 0, horizontal = 0;
    try
    {
        for (int i = 0; i < words.Length; i++)
        {
            switch (words[i])
            {
                case "play": scene.menu.onPlayClick(); break;
                case "connect": scene.menu.onConnectClick(); break;
                case "server": scene.menu.onStartServerClick(); break;
                case "options": scene.menu.onOptionsClick(); break;
                case "quit": scene.menu.onQuitClick(); break;
                // Takes the next word as the IP; a bare "ip" at the end of the line runs past the
                // array and is caught below.
                case "ip": scene.ipText.text = words[++i]; break;
                case "join":
                    // "join 5 3" adds a remote player at (5, 0, 3); it works only while a server
                    // or host is running.
                    if (NetworkManager.singleton.AddRemotePlayer(new Vector3(float.Parse(words[i + 1]), 0, float.Parse(words[i + 2]))) == null)
                        Console.WriteLine("no server running to join");
                    // Skips the two coordinates just read.
                    i += 2;
                    break;
                // Opposite keys cancel out: "w s" gives a vertical axis of 0.
                case "w": vertical += 1; break;
                case "s": vertical -= 1; break;
                case "d": horizontal += 1; break;
                case "a": horizontal -= 1; break;
                case "shift": Input.SetKey(KeyCode.LeftShift); break;
                case "space": Input.SetKey(KeyCode.Space); break;
                case "lmb": Input.SetMouseButton(0); break;
                case "rmb": Input.SetMouseButton(1); break;
                case "mouse":
                    Input.SetAxis("Mouse X", float.Parse(words[++i]));
                    Input.SetAxis("Mouse Y", float.Parse(words[++i]));
                    break;
                default:
                    // "x8" steps 8 frames, one second at the scene's frame step; if several
                    // appear, the last one wins.
                    if (words[i].StartsWith("x") && int.TryParse(words[i].Substring(1), out var n)) frames = n;
                    else Console.WriteLine("unknown word: " + words[i]);
                    break;
            }
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("could not read the line: " + line);
    }
    Input.SetAxis("Vertical", vertical);
    Input.SetAxis("Horizontal", horizontal);
    // Input stays held through all N frames; since the engine records keys at each frame end, a
    // key pressed on this line counts as newly down only in the first of them.
    for (int f = 0; f < frames; f++) { Engine.Step(); frame++; }
    // Released after stepping, so held keys and axes never leak into the next line.
    Input.Release();
    Show();
}

void Show()
{
    var network = NetworkManager.singleton;
    // Frame 8 at 0.125 s per frame prints 1.000 s.
    Console.WriteLine($"-- frame {frame} ({frame * Time.deltaTime:F3} s)");
    Console.WriteLine($"options panel {(scene.optionsPanel.activeSelf ? "shown" : "hidden")}, cursor {Cursor.lockState}{(Cursor.visible ? " visible" : "")}");
    Console.WriteLine($"network: server {(NetworkServer.active ? "on" : "off")}, client {network.clientAddress ?? "none"}, players {network.numPlayers}");
    foreach (var p in UnityEngine.Object.FindObjectsOfType<PlayerManager>())
    {
        // The player also has other renderers below it, so the body is chosen by its object name.
        var body = p.GetComponentsInChildren<MeshRenderer>().First(r => r.gameObject.name == "playerBody");
        var camera = p.GetComponentInChildren<Camera>();
        var gun = p.GetComponentInChildren<gunController>();
        // Within 0.001 of the aim marker counts as aimed, within 0.001 of the side marker as at
        // rest, anything between as moving.
        var gunPlace = Vector3.Distance(gun.transform.position, gun.aimMarker.position) < 0.001f ? "at aim marker"
            : Vector3.Distance(gun.transform.position, gun.sideMarker.position) < 0.001f ? "at side" : "moving";
        // Turn is atan2 of forward's x over z: 0 when facing +z, 90 when facing +x; pitch is asin
        // of the camera's forward y, positive when looking up.
        Vector3 facing = p.transform.forward, view = camera.transform.forward;
        Console.WriteLine($"player {p.getPlayerID} {(p.getLocalConfirmation ? "local" : "joined")}: body {(body.enabled ? "shown" : "hidden")}, "
            + $"camera {(camera.enabled ? "on" : "off")}, at {p.transform.position}, turn {Degrees(Math.Atan2(facing.x, facing.z)):F1}, "
            + $"pitch {Degrees(Math.Asin(view.y)):F1}, fov {camera.fieldOfView:F1}, gun {gunPlace}");
    }
    foreach (var b in UnityEngine.Object.FindObjectsOfType<baseProjectileBehavior>())
        Console.WriteLine($"projectile of player {b.shootByPlayerID} at {b.transform.position}, {(b.GetProjectileEnable ? "moving" : "stopped")}");
    Console.WriteLine($"flashes alive: {UnityEngine.Object.FindObjectsOfType<flareBehavior>().Length}");
    // The mesh returns a copy of its vertices, so reading it here cannot change the sky.
    var heights = scene.sky.GetComponent<MeshFilter>().mesh.vertices;
    Console.WriteLine($"sky heights: corner {heights[0].y:F2}, edge {heights[5].y:F2}, middle {heights[heights.Length / 2].y:F2}");
    Console.WriteLine($"mob health: {scene.mob.getMobHp}");
}

static double Degrees(double radians) { return radians * 180 / Math.PI; }
