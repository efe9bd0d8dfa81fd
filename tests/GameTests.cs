// Each test builds the scene as the example does, runs the menu's first frame, then drives it with input and frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance of this class for each test, so every test gets its own freshly
    /// built scene and starts from the constructor's single frame.
    /// </summary>
    readonly GameScene scene = GameScene.Build();

    public GameTests() { Engine.Step(); }

    /// <summary>
    /// Each call advances the engine by exactly n frames; zero or a negative n runs none.
    /// </summary>
    static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

    /// <summary>
    /// Clicks Play, then runs one frame so the host's player exists; Single throws unless exactly
    /// one PlayerManager is found, so this also checks that hosting made one player.
    /// </summary>
    PlayerManager Host()
    {
        scene.menu.onPlayClick();
        Frames(1);
        return Object.FindObjectsOfType<PlayerManager>().Single();
    }

    /// <summary>
    /// Sends Console output to a StringWriter while run executes and restores the previous writer
    /// in finally, so a failing run cannot leave later tests writing into this log.
    /// </summary>
    static string Logged(Action run)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { run(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>
    /// Converts an angle for readable asserts, e.g. Math.PI / 2 gives 90.
    /// </summary>
    static double Degrees(double radians) { return radians * 180 / Math.PI; }

    [Fact]
    public void PlayHostsWithOneLocalPlayer()
    {
        var player = Host();
        Assert.Equal(7777, NetworkManager.singleton.networkPort);
        Assert.True(NetworkServer.active);
        Assert.True(player.getLocalConfirmation);
        Assert.Equal(1, player.getPlayerID);
    }

    [Fact]
    public void ConnectStartsClientForTypedAddress()
    {
        // The asserted client address is the typed text with ":7777" appended, and no server is
        // running afterwards.
        scene.ipText.text = "127.0.0.1";
        scene.menu.onConnectClick();
        Assert.Equal("127.0.0.1:7777", NetworkManager.singleton.clientAddress);
        Assert.False(NetworkServer.active);
    }

    [Fact]
    public void ServerRunsWithoutLocalPlayer()
    {
        scene.menu.onStartServerClick();
        Frames(1);
        Assert.True(NetworkServer.active);
        Assert.Equal(7777, NetworkManager.singleton.networkPort);
        // Starting a server alone is expected to create no PlayerManager at all.
        Assert.Empty(Object.FindObjectsOfType<PlayerManager>());
    }

    [Fact]
    public void OptionsButtonShowsThenHidesPanel()
    {
        // The panel starts hidden and each click flips it, with a frame stepped after each click.
        Assert.False(scene.optionsPanel.activeSelf);
        scene.menu.onOptionsClick();
        Frames(1);
        Assert.True(scene.optionsPanel.activeSelf);
        scene.menu.onOptionsClick();
        Frames(1);
        Assert.False(scene.optionsPanel.activeSelf);
    }

    [Fact]
    public void MenuFreesCursorAndQuitIsRequested()
    {
        // The cursor is locked and hidden before a frame runs, and after that frame it is expected
        // to be unlocked and visible again.
        var menu = GameScene.Build().menu;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        Frames(1);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        menu.onQuitClick();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void LocalPlayerKeepsControlsAndJoinedPlayerShowsBodyWithControlsOff()
    {
        var local = Host();
        // The remote player joins at (5, 0, 0) after the host and is expected to get ID 2; the
        // loop below checks that body, camera and controls are set opposite ways for the two
        // players.
        var joined = NetworkManager.singleton.AddRemotePlayer(new Vector3(5, 0, 0)).GetComponent<PlayerManager>();
        Frames(1);
        Assert.Equal(2, joined.getPlayerID);
        Assert.False(joined.getLocalConfirmation);
        foreach (var p in new[] { local, joined })
        {
            bool own = p == local;
            Assert.Equal(!own, p.GetComponentsInChildren<MeshRenderer>().Single(r => r.gameObject.name == "playerBody").enabled);
            Assert.Equal(own, p.GetComponentInChildren<Camera>().enabled);
            Assert.Equal(own, p.GetComponent<playerMove>().enabled);
            Assert.Equal(own, p.GetComponentInChildren<playerLook>().enabled);
            Assert.Equal(own, p.GetComponentInChildren<gunController>().enabled);
        }
    }

    [Fact]
    public void WalkSprintAimAndJump()
    {
        var body = Host().transform;
        // Measures forward speed in units per second as one frame's change in z divided by that
        // frame's deltaTime.
        float Speed()
        {
            var z = body.position.z;
            Frames(1);
            return (body.position.z - z) / Time.deltaTime;
        }
        Input.SetAxis("Vertical", 1);
        Assert.Equal(4f, Speed(), 1e-3);
        Input.SetKey(KeyCode.LeftShift);
        Assert.Equal(6f, Speed(), 1e-3);
        Input.SetMouseButton(1);
        Frames(1);
        // An extra frame runs with aim held before this is measured, and the expected speed then
        // drops from 6 to 3.
        Assert.Equal(3f, Speed(), 1e-3);

        // Release clears every held input, so only Space is down; over 12 frames the body must
        // rise above 1 and be back on the ground at y 0.
        Input.Release();
        Input.SetKey(KeyCode.Space);
        float highest = 0;
        for (int i = 0; i < 12; i++)
        {
            Frames(1);
            highest = Math.Max(highest, body.position.y);
        }
        Assert.True(highest > 1f);
        Assert.Equal(0f, body.position.y);
        Assert.True(body.GetComponent<CharacterController>().isGrounded);
    }

    [Fact]
    public void MouseTurnsBodyAndPitchesCameraUpToItsLimits()
    {
        var player = Host();
        var camera = player.GetComponentInChildren<Camera>().transform;
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Atan2(x, z) of the body's forward vector is its yaw, and Asin of the camera's forward.y
        // is its pitch; an axis value of 1 is expected to turn 10 degrees in one frame.
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", 1);
        Frames(1);
        Assert.Equal(10, Degrees(Math.Atan2(player.transform.forward.x, player.transform.forward.z)), 1e-3);
        Assert.Equal(10, Degrees(Math.Asin(camera.forward.y)), 1e-3);
        // Ten more frames at 10 degrees each would reach 110, so pitch is expected to stop at the
        // 70 limit; twenty frames at -1 likewise stop at -70.
        Frames(10);
        Assert.Equal(70, Degrees(Math.Asin(camera.forward.y)), 1e-2);
        Input.SetAxis("Mouse Y", -1);
        Frames(20);
        Assert.Equal(-70, Degrees(Math.Asin(camera.forward.y)), 1e-2);
        // At 0.8, 8 degrees a frame: 18 frames from -70 would reach 74, clamped to 70, then 3
        // frames at -0.8 give 70 - 24 = 46.
        Input.SetAxis("Mouse Y", 0.8f);
        Frames(18);
        Assert.Equal(70, Degrees(Math.Asin(camera.forward.y)), 1e-2);
        Input.SetAxis("Mouse Y", -0.8f);
        Frames(3);
        Assert.Equal(46, Degrees(Math.Asin(camera.forward.y)), 1e-2);
    }

    [Fact]
    public void AimMovesGunToAimMarkerAndZoomsThenBack()
    {
        // The camera is found as a parent of the gun; after 40 aiming frames the gun must sit on
        // the aim marker at minFOV, and 40 frames after release it must return to the side marker
        // at 60.
        var gun = Host().GetComponentInChildren<gunController>();
        var camera = gun.GetComponentInParent<Camera>();
        Input.SetMouseButton(1);
        Frames(40);
        Assert.Equal(gun.aimMarker.position, gun.transform.position);
        Assert.Equal(gun.minFOV, camera.fieldOfView, 1e-2);
        Input.Release();
        Frames(40);
        Assert.Equal(gun.sideMarker.position, gun.transform.position);
        Assert.Equal(60, camera.fieldOfView, 1e-2);
    }

    [Fact]
    public void HeldFireShootsEveryChargeTimeFromTheBarrel()
    {
        var player = Host();
        Input.SetMouseButton(0);
        Frames(9);
        // 0.5 + 1 + 1 - 2 = 0.5 s, four frames: shots on frames 1, 5 and 9.
        var shots = Object.FindObjectsOfType<baseProjectileBehavior>();
        Assert.Equal(3, shots.Length);
        Assert.All(shots, s => Assert.Equal(1, s.shootByPlayerID));
        // The last flare and projectile found are expected at the position of the first barrel.
        var barrel = player.gunBarrelsTransform[0].position;
        Assert.Equal(barrel, Object.FindObjectsOfType<flareBehavior>().Last().transform.position);
        Assert.Equal(barrel, shots.Last().transform.position);
    }

    [Fact]
    public void ProjectileFliesToItsRangeAndGoesWithItsTrail()
    {
        // Placed at height 30 and spawned on the server; one frame moves it 1.25 along x, and with
        // a 0.125 s frame that is 10 units per second.
        var shot = Object.Instantiate(scene.projectilePrefab, new Vector3(0, 30, 0), Quaternion.identity);
        NetworkServer.Spawn(shot);
        var projectile = shot.GetComponent<baseProjectileBehavior>();
        projectile.SetDirection(new Vector3(1, 0, 0));
        Frames(1);
        Assert.Equal(1.25f, shot.transform.position.x, 1e-3);
        Assert.Equal(0f, shot.transform.position.z, 1e-3);
        Frames(40);
        // After 40 frames of 1.25 it has covered 50 units, so it is expected to stop somewhere
        // between 50 and 51.25 and then stay still.
        Assert.False(projectile.GetProjectileEnable);
        var stop = shot.transform.position;
        Assert.InRange(stop.x, 50f, 51.25f);
        Frames(3);
        Assert.Equal(stop, shot.transform.position);
        // The object is still present 3 frames after stopping and is expected to be gone after 3
        // more.
        Assert.Single(Object.FindObjectsOfType<baseProjectileBehavior>());
        Frames(3);
        Assert.Empty(Object.FindObjectsOfType<baseProjectileBehavior>());
    }

    [Fact]
    public void ServerHitsStopProjectileExceptOnShooterAndProjectiles()
    {
        Host();
        // A remote player is added at (0, 0, -20), on the spot the third shot below aims at.
        NetworkManager.singleton.AddRemotePlayer(new Vector3(0, 0, -20));
        (bool moving, string log) Shoot(Vector3 at, bool onServer = true, int count = 1)
        {
            var shots = Enumerable.Range(0, count).Select(_ => Object.Instantiate(scene.projectilePrefab, at, Quaternion.identity)).ToList();
            if (onServer) shots.ForEach(NetworkServer.Spawn);
            shots.ForEach(s => s.GetComponent<baseProjectileBehavior>().shootByPlayerID = 1);
            var log = Logged(() => Frames(1));
            return (shots[0].GetComponent<baseProjectileBehavior>().GetProjectileEnable, log);
        }
        Assert.Equal((false, "mob by playerID 1\n"), Shoot(new Vector3(0, 1, 15)));
        Assert.Equal((false, "crate by playerID 1\n"), Shoot(new Vector3(10, 1, 0)));
        Assert.Equal((false, "Player(Clone) by playerID 1\n"), Shoot(new Vector3(0, 1, -20)));
        // A shot at the origin and two shots at the same point high in the air are expected to
        // keep moving and log nothing.
        Assert.Equal((true, ""), Shoot(new Vector3(0, 1, 0)));
        Assert.Equal((true, ""), Shoot(new Vector3(0, 30, 0), count: 2));

        // This projectile is never spawned on the server; in 5 frames it goes from z 10 to 10 + 5
        // × 1.25 = 16.25, passing the mob at z 15 without logging a hit.
        var client = Object.Instantiate(scene.projectilePrefab, new Vector3(0, 1, 10), Quaternion.identity);
        Assert.Equal("", Logged(() => Frames(5)));
        Assert.Equal(16.25f, client.transform.position.z, 1e-3);
        Assert.Null(client.GetComponentInChildren<onServerProjectile>());
    }

    [Fact]
    public void FlashGoesOnceItsParticlesDie()
    {
        // The flash is expected to last through one frame and be destroyed by the next.
        Object.Instantiate(scene.flashPrefab, Vector3.zero, Quaternion.identity);
        Frames(1);
        Assert.Single(Object.FindObjectsOfType<flareBehavior>());
        Frames(1);
        Assert.Empty(Object.FindObjectsOfType<flareBehavior>());
    }

    [Fact]
    public void SkyBlendsBordersInwardAndMovesToTheNextMap()
    {
        // Vertices are stored row by row, so the vertex at row r and column c is at index r * n +
        // c, as H reads them.
        var mesh = scene.sky.GetComponent<MeshFilter>().mesh;
        int n = scene.sky.gridSize;
        // secToGenerate 2 s is 16 frames; at a cycle's end the mesh shows the whole target map.
        Frames(15);
        var map = mesh.vertices;
        Frames(9);
        var halfway = mesh.vertices;
        Frames(8);
        var next = mesh.vertices;

        float H(int row, int column) { return map[row * n + column].y; }
        // Smooth is 3t² − 2t³, e.g. t = 0.5 gives 0.5; it weights the two opposite borders of each
        // inner vertex.
        float Smooth(float t) { return 3 * t * t - 2 * t * t * t; }
        for (int z = 0; z < n; z++)
            for (int i = 0; i < n; i++)
                if (z == 0 || i == 0 || z == n - 1 || i == n - 1)
                    Assert.InRange(H(z, i), scene.sky.minHigh, scene.sky.maxHigh);
                else
                {
                    // Because t is i / n and not i / (n - 1), the column next to the last border
                    // still gives the first border a small weight.
                    float inRow = Smooth(1 - (float)i / n) * H(z, 0) + Smooth((float)i / n) * H(z, n - 1);
                    float inColumn = Smooth(1 - (float)z / n) * H(0, i) + Smooth((float)z / n) * H(n - 1, i);
                    Assert.Equal((inRow + inColumn) / 2, H(z, i), 1e-3);
                }
        // The next map must differ, and the halfway snapshot must be the mean of the two maps at
        // every vertex.
        Assert.NotEqual(map[0].y, next[0].y);
        for (int v = 0; v < map.Length; v++) Assert.Equal((map[v].y + next[v].y) / 2, halfway[v].y, 1e-3);
    }

    [Fact]
    public void MobStartsAtFullHealth()
    {
        // The mob's health must start at 100.
        Assert.Equal(100f, scene.mob.getMobHp);
    }
}
