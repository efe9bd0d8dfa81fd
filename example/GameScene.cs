// The editor's part: builds what the scene and its prefabs hold. The example and the tests both start here.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in code, as the editor would: it resets the engine and fixes each frame
/// at FrameStep seconds, then makes the muzzle-flash, projectile and player templates and takes
/// each out of play with Engine.Prefab, so they serve only as sources for Instantiate. The player
/// template points at the projectile and flash templates and at its own barrel, and Instantiate
/// later maps the barrel to each copy's own barrel. The network manager, menu, options panel, IP
/// field, sky, mob and crate stay in play. Build returns them in one GameScene so the example can
/// drive and read them, and Child builds every nested part.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Seconds per frame, so 8 frames make one second of game time; the example prints frame count
    /// times this value.
    /// </summary>
    public const float FrameStep = 0.125f;

    public NetworkManager_custom network;
    public menuButtonsActions menu;
    public GameObject optionsPanel;
    public Text ipText;
    public GameObject playerPrefab, projectilePrefab, flashPrefab;
    public generateSky sky;
    public MobController mob;
    public GameObject crate;

    public static GameScene Build()
    {
        // Reset must come first because every new GameObject adds itself to the scene roots when
        // constructed; building again without it would leave the previous scene's objects in play.
        Engine.Reset();
        Time.deltaTime = FrameStep;
        var scene = new GameScene();

        scene.flashPrefab = new GameObject("muzzleFlash");
        scene.flashPrefab.AddComponent<ParticleSystem>().duration = 0.25f;
        scene.flashPrefab.AddComponent<flareBehavior>();
        // Taken out of the roots, the template's own scripts never get Awake, Start or Update;
        // only copies made by Instantiate run.
        Engine.Prefab(scene.flashPrefab);

        scene.projectilePrefab = new GameObject("projectile");
        var projectile = scene.projectilePrefab.AddComponent<baseProjectileBehavior>();
        projectile.baseSpeed = 10;
        projectile.maxRange = 50;
        // The hit box is a separate child so the tag and trigger sit on their own object; it moves
        // with the projectile because its position is derived from the parent's.
        var hitBox = Child("hitBox", scene.projectilePrefab, 0, 0, 0);
        hitBox.tag = "playerProjectile";
        var trigger = hitBox.AddComponent<Collider>();
        trigger.radius = 0.2f;
        trigger.isTrigger = true;
        hitBox.AddComponent<onServerProjectile>();
        Child("trail", scene.projectilePrefab, 0, 0, 0).AddComponent<TrailRenderer>().time = 0.5f;
        Engine.Prefab(scene.projectilePrefab);

        var player = scene.playerPrefab = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>().radius = 2;
        var manager = player.AddComponent<PlayerManager>();
        var move = player.AddComponent<playerMove>();
        move.horizontalInputName = "Horizontal";
        move.verticalInputName = "Vertical";
        move.moveSpeed = 4;
        move.jumpKey = KeyCode.Space;
        move.jumpMultiplier = 10;
        // Falls in a straight line from 1 at time 0 to 0 at 0.5, so with the stub's Evaluate, time
        // 0.25 gives 0.5 and anything past 0.5 stays 0.
        move.jumpFallOff = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0));
        Child("playerBody", player, 0, 1, 0).AddComponent<MeshRenderer>();
        var camera = Child("playerCamera", player, 0, 1.6f, 0);
        camera.AddComponent<Camera>();
        var look = camera.AddComponent<playerLook>();
        look.mouseXInputName = "Mouse X";
        look.mouseYInputName = "Mouse Y";
        look.mouseSensitivity = 80;
        look.minXAxisAngle = -70;
        look.maxXAxisAngle = 70;
        look.playerBody = player.transform;
        var gunObject = Child("gun", camera, 0.3f, -0.3f, 0.5f);
        var gun = gunObject.AddComponent<gunController>();
        // The side marker is placed at the gun's own offset, so a new player's gun starts exactly
        // at its side position, which the example reports as "at side".
        gun.sideMarker = Child("sideMarker", camera, 0.3f, -0.3f, 0.5f).transform;
        gun.aimMarker = Child("aimMarker", camera, 0, -0.2f, 0.5f).transform;
        gun.baseChargeTime = 0.5f;
        // The barrel lies inside the player template, so each Instantiate copy gets its own barrel
        // here, while the projectile and flash arrays keep pointing at the shared templates.
        manager.gunBarrelsTransform = new[] { Child("barrel", gunObject, 0, 0, 0.5f).transform };
        manager.projectilesPrefabs = new[] { scene.projectilePrefab };
        manager.gunFireEffects = new[] { scene.flashPrefab };
        Engine.Prefab(player);

        scene.network = new GameObject("NetworkManager").AddComponent<NetworkManager_custom>();
        scene.network.port = 7777;
        scene.network.playerPrefab = player;
        // One Text object is shared, so text the example types into scene.ipText is the same text
        // the network manager holds.
        scene.network.ipText = scene.ipText = new GameObject("ipField").AddComponent<Text>();
        scene.menu = new GameObject("menu").AddComponent<menuButtonsActions>();
        scene.optionsPanel = new GameObject("optionsInterface");

        var skyObject = new GameObject("sky");
        skyObject.transform.localPosition = new Vector3(0, 60, 0);
        var filter = skyObject.AddComponent<MeshFilter>();
        scene.sky = skyObject.AddComponent<generateSky>();
        // An 11 by 11 grid gives 121 vertices spaced 10 apart, from 0 to 100 on x and z; the
        // example reads index 0 (corner), 5 (x 50 on the first row) and 60 (x 50, z 50, the
        // middle).
        scene.sky.gridSize = 11;
        scene.sky.secToGenerate = 2;
        var grid = new List<Vector3>();
        for (int z = 0; z < scene.sky.gridSize; z++)
            for (int x = 0; x < scene.sky.gridSize; x++) grid.Add(new Vector3(x * 10, 0, z * 10));
        filter.mesh = new Mesh { vertices = grid.ToArray() };

        // Neither the mob nor the crate is a trigger, so they only register touches with a trigger
        // such as the projectile's hit box, which meets the mob once centres are within 1.2.
        var mob = new GameObject("mob");
        mob.transform.localPosition = new Vector3(0, 1, 15);
        mob.AddComponent<Collider>().radius = 1;
        scene.mob = mob.AddComponent<MobController>();
        scene.mob.maxHP = 100;

        scene.crate = new GameObject("crate");
        scene.crate.transform.localPosition = new Vector3(10, 1, 0);
        scene.crate.AddComponent<Collider>().radius = 1;
        return scene;
    }

    /// <summary>
    /// The offset is local to the parent; the stub's SetParent keeps it as given rather than
    /// preserving a world position, and it also removes the child from the scene roots.
    /// </summary>
    static GameObject Child(string name, GameObject parent, float x, float y, float z)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(x, y, z);
        return child;
    }
}
