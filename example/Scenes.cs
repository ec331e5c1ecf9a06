// The host's part, in place of Unity's scene files: builds the game's three scenes in code when the engine
// stand-in loads them. Art is blank; prefabs are kept inactive. See README.md.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every object in code. Each scene is one loaded by name, and the Level and Boss scenes get
/// fresh shared prefabs on every load.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers for the masks below. For example, 1 &lt;&lt; GroundLayer is 256, a mask that
    /// holds only the ground.
    /// </summary>
    public const int GroundLayer = 8, TriggerLayer = 9, ShotLayer = 10, EnemyLayer = 11;
    /// <summary>
    /// A -90 degree turn about up, so the object's forward points along -x.
    /// </summary>
    private static readonly Quaternion FaceLeft = Quaternion.AngleAxis(-90f, Vector3.up);
    /// <summary>
    /// A 90 degree turn about up, so forward (0, 0, 1) turns to (1, 0, 0).
    /// </summary>
    private static readonly Quaternion FaceRight = Quaternion.AngleAxis(90f, Vector3.up);
    /// <summary>
    /// Inactive objects that the scene clones. They are set in Build before Level or BossFight
    /// reads them.
    /// </summary>
    private static GameObject _hitSound, _deathSound, _shotSound, _explosion, _shot;

    /// <summary>
    /// Sets the build settings and the layer matrix, then loads the scene in one frame.
    /// </summary>
    public static void Start(string scene)
    {
        SceneManager.scenesInBuild = new[] { "Menu", "Level", "Boss" };
        // Removing the handler before adding it keeps it registered once. Otherwise each further
        // Start would build every scene again.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        // Shots and enemies pass through the level's triggers.
        Physics.IgnoreLayerCollision(TriggerLayer, ShotLayer);
        Physics.IgnoreLayerCollision(TriggerLayer, EnemyLayer);
        // The frame runs the load, so the scene's objects exist when Start returns.
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Runs on every load, reloads after the hero dies included.
    /// </summary>
    private static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Menu")
        {
            Menu();
            return;
        }
        // These are made before Shot, Hittable and Hero, which read them. _explosion must also
        // exist before Shot(), which stores it.
        _hitSound = Sound("HitSound", 0.2f);
        _deathSound = Sound("DeathSound", 1f);
        _shotSound = Sound("ShotSound", 0.2f);
        _explosion = Blast("Explosion", false);
        _shot = Shot();
        // Any scene name other than Menu or Level builds the boss fight.
        if (scene.name == "Level")
        {
            Level();
        }
        else
        {
            BossFight();
        }
    }

    private static void Menu()
    {
        StartScreen menu = Make("StartScreen", Vector3.zero).AddComponent<StartScreen>();
        menu.startLevel = "Level";
        menu.startGame = Make("Start Game", new Vector3(-4f, 0f)).transform;
        menu.credits = Make("Credits", new Vector3(0f, 0f)).transform;
        menu.quit = Make("Quit", new Vector3(4f, 0f)).transform;
        menu.selector = Make("Selector", new Vector3(-4f, -1f));
        menu.moveAxis = "Horizontal";
        menu.confirmInput = "Submit";
        menu.menuSwichSound = Sound("SwitchSound", 0.2f);
        // Stays inactive until the credits are opened.
        menu.creditsObject = Hidden("CreditsOverlay", Vector3.zero);
        menu.creditsObject.AddComponent<Credits>();
    }

    private static void Level()
    {
        // Centre 30 with width 80 spans x from -10 to 70, and its top is at y 0.
        Solid("Ground", new Vector3(30f, -0.5f), new Vector3(80f, 1f, 2f));
        // Spans y from 0 to 6 at the left edge of the level.
        Solid("Wall", new Vector3(-5f, 3f), new Vector3(1f, 6f, 2f));
        // Its top is at y 1, so a body standing on it has its centre at y 2.
        Solid("Crate", new Vector3(16f, 0.5f), new Vector3(1f, 1f, 2f));
        World(Hero());
        Make("Rotator", new Vector3(2f, 3f)).AddComponent<Rotator>();
        Trigger<ActivateTrigger>("ActivateTrigger", 4f).objects = new List<GameObject> { Make("Platform1", new Vector3(5f, 3f)), Make("Platform2", new Vector3(6f, 3f)) };
        // The door stays hidden until the hero enters the trigger at x 7.
        Trigger<DoorTrigger>("DoorTrigger", 7f).door = Hidden("Door", new Vector3(8f, 1f));
        // Made by hand rather than with Trigger, so its box is 1 high instead of 4 and it keeps
        // the default layer rather than TriggerLayer.
        GameObject hazard = Make("Hazard", new Vector3(19f, 0.5f));
        Box(hazard, new Vector3(1f, 1f, 2f), true);
        hazard.AddComponent<DamageTrigger>();
        Trigger<CheckPoint>("CheckPoint", 23f);

        // Each range trigger stands left of its enemy: 9 for 12, 27 for 32, 36 for 40 and 46 for
        // 52.
        EnemeyRunnerBehaviour runner = Foe<EnemeyRunnerBehaviour>("Runner", new Vector3(12f, 2f), FaceRight, 9f);
        runner.controler = runner.GetComponent<CharacterController>();
        runner.groundedLayer = 1 << GroundLayer;
        runner.moveSpeed = 3f;
        (runner.groundedCheckStart, runner.groundedCheckEnd) = Feet(runner.transform, 0f);
        // Offsets are in world space and are taken while the runner faces right, so +x is in front
        // of it.
        runner.obstacleCheckStart = Point("ObstacleCheck", runner.transform, new Vector3(0.6f, -0.5f));
        runner.obstacleCheckEnd = Point("ObstacleCheckEnd", runner.transform, new Vector3(1f, -0.5f));

        EnemyFlyerBehavior flyer = Foe<EnemyFlyerBehavior>("Flyer", new Vector3(32f, 3f), FaceLeft, 27f);
        flyer.controler = flyer.GetComponent<CharacterController>();
        flyer.moveSpeed = 4f;

        EnemyJumpBehaviour jumper = Foe<EnemyJumpBehaviour>("Jumper", new Vector3(40f, 1f), FaceLeft, 36f);
        jumper.controler = jumper.GetComponent<CharacterController>();
        jumper.groundedLayer = 1 << GroundLayer;
        (jumper.groundedCheckStart, jumper.groundedCheckEnd) = Feet(jumper.transform, 0f);
        jumper.gravity = -0.5f;
        jumper.jumpForce = 10f;
        jumper.jumpImpactSound = Sound("LandSound", 0.2f);

        EnemyShooterBehaviour shooter = Foe<EnemyShooterBehaviour>("Shooter", new Vector3(52f, 1f), FaceLeft, 46f);
        // The shooter faces left, so -1.5 on x puts the start point in front of it.
        shooter.projectileStartPoint = Point("ShotStart", shooter.transform, new Vector3(-1.5f, 0f));
        shooter.projectile = _shot;
        shooter.shootSound = _shotSound;
        // Measured from x 52, a hero at 65 is 13 away and out of range, while one at 46 is 6 away.
        shooter.range = 10f;

        LevelSkipper skipper = Make("LevelSkipper", Vector3.zero).AddComponent<LevelSkipper>();
        skipper.nextLevel = "Boss";
        skipper.skippInput = "Skip";
        // The box spans x from 61.5 to 62.5, inside the ground's end at 70.
        Trigger<LoadNextLevelTrigger>("NextLevel", 62f).nextLevelName = "Boss";
    }

    private static void BossFight()
    {
        // Spans x from -10 to 30.
        Solid("Ground", new Vector3(10f, -0.5f), new Vector3(40f, 1f, 2f));
        Solid("Wall", new Vector3(-5f, 3f), new Vector3(1f, 6f, 2f));
        PlayerController hero = Hero();
        CameraController camera = World(hero);

        GameObject body = Make("Boss", new Vector3(24f, 8f));
        body.layer = EnemyLayer;
        body.transform.rotation = FaceLeft;
        Box(body, new Vector3(2f, 2f, 2f), false);
        Boss boss = body.AddComponent<Boss>();
        // The component stays off until the intro enables it.
        boss.enabled = false;
        boss.rigi = body.AddComponent<Rigidbody>();
        boss.slider = Make("BossHealth", Vector3.zero).AddComponent<Slider>();
        boss.bulletImage = Make("BulletCooldown", Vector3.zero).AddComponent<Image>();
        boss.minion1Image = Make("Minion1Cooldown", Vector3.zero).AddComponent<Image>();
        boss.minion2Image = Make("Minion2Cooldown", Vector3.zero).AddComponent<Image>();
        boss.horizontalAxis = "BossHorizontal";
        boss.verticalAxis = "BossVertical";
        boss.horizontalAxis_alt = "BossHorizontal2";
        boss.verticalAxis_alt = "BossVertical2";
        boss.shootInput = "BossFire";
        boss.spawnMinon1 = "BossMinion1";
        boss.spawnMinon2 = "BossMinion2";
        boss.bullet = _shot;
        boss.minion1 = Minion("Minion1", true);
        boss.minion2 = Minion("Minion2", false);
        // Both points are on the boss's left, its front while it faces left.
        boss.bulletStartPoint = Point("BulletStart", body.transform, new Vector3(-1.5f, 0f));
        boss.foreWardTransform = Point("Forward", body.transform, new Vector3(-1f, 0f));
        boss.model = Make("BossModel", body.transform.position, body.transform);
        boss.animator = boss.model.AddComponent<Animator>();
        boss.bossExplosion = Blast("BossExplosion", true);
        boss.deathSound = _deathSound;
        boss.hittedSound = _hitSound;
        boss.shotSound = _shotSound;
        // Hidden until the boss has died.
        boss.trasure = Hidden("Treasure", new Vector3(16f, 1f));
        boss.flyPoints = new List<Transform> { Make("FlyPoint1", new Vector3(10f, 5f)).transform, Make("FlyPoint2", new Vector3(16f, 7f)).transform, Make("FlyPoint3", new Vector3(22f, 5f)).transform };
        // The body is deactivated only after every field is set. The intro shows it again.
        body.SetActive(false);

        BossStartCutscene intro = Trigger<BossStartCutscene>("BossIntro", 6f);
        intro.bossScritpt = boss;
        intro.playerScript = hero;
        intro.camerController = camera;
        // The intro moves the boss from (24, 8) to this point.
        intro.bossStartPoint = Make("BossStart", new Vector3(16f, 4f)).transform;
    }

    private static PlayerController Hero()
    {
        GameObject body = Make("Hero", new Vector3(0f, 1f));
        body.AddComponent<CharacterController>();
        PlayerController hero = body.AddComponent<PlayerController>();
        // A child at the body's position. It turns alone, so the body's own rotation stays fixed.
        hero.model = Make("Model", body.transform.position, body.transform);
        hero.model.transform.rotation = FaceRight;
        hero.modeldRenderer = hero.model.AddComponent<Renderer>();
        hero.animator = hero.model.AddComponent<Animator>();
        hero.lightObject = Make("Light", new Vector3(0f, 3f), body.transform);
        // +1 on x is in front of a model facing right.
        hero.projectileStartPoint = Point("ShotStart", hero.model.transform, new Vector3(1f, 0f));
        (hero.groundedCheckStart, hero.groundedCheckEnd) = Feet(body.transform, -0.4f);
        (hero.groundedCheckStart2, hero.groundedCheckEnd2) = Feet(body.transform, 0f);
        (hero.groundedCheckStart3, hero.groundedCheckEnd3) = Feet(body.transform, 0.4f);
        hero.groundedLayer = 1 << GroundLayer;
        hero.horizontalAxis = "Horizontal";
        hero.jumpInput = "Jump";
        hero.shootInput = "Fire1";
        hero.moveSpeed = 5f;
        hero.gravity = -0.5f;
        // The hero starts the scene with full hit points.
        hero.maxHitPoints = hero.currentHitPoints = 100f;
        hero.jumpSound = Sound("JumpSound", 0.3f);
        hero.shootSound = _shotSound;
        hero.hittedSound = _hitSound;
        hero.deathSound = _deathSound;
        hero.projectile = _shot;
        return hero;
    }

    /// <summary>
    /// Game with its health slider, the start point and the camera.
    /// </summary>
    private static CameraController World(PlayerController hero)
    {
        Game game = Make("Game", Vector3.zero).AddComponent<Game>();
        game.player = hero;
        // The respawn point when no checkpoint is in use. It is the hero's position at build time,
        // (0, 1).
        game.starPoint = Make("StartPoint", hero.transform.position).transform;
        game.slider = Make("HealthBar", Vector3.zero).AddComponent<Slider>();
        // The camera sits 2 above the hero and 10 back, at z -10.
        CameraController camera = Make("Camera", new Vector3(0f, 3f, -10f)).AddComponent<CameraController>();
        camera.target = hero.transform;
        return camera;
    }

    /// <summary>
    /// An Enemy-tagged enemy with its behaviour and the range trigger that wakes it.
    /// </summary>
    private static T Foe<T>(string name, Vector3 position, Quaternion facing, float rangeX) where T : EnemyBehaviour, new()
    {
        GameObject body = Make(name, position);
        body.transform.rotation = facing;
        body.AddComponent<CharacterController>();
        Hittable(body);
        T behaviour = body.AddComponent<T>();
        Trigger<EnemyRangeTrigger>(name + "Range", rangeX).enemyBehavior = behaviour;
        return behaviour;
    }

    private static GameObject Minion(string name, bool flies)
    {
        // A hidden prefab that the boss clones. Its 1x1x1 trigger box hurts through DamageTrigger.
        GameObject minion = Hidden(name, Vector3.zero);
        Box(minion, new Vector3(1f, 1f, 1f), true);
        Hittable(minion);
        minion.AddComponent<DamageTrigger>();
        if (flies)
        {
            minion.AddComponent<Rigidbody>();
            minion.AddComponent<Mover>().speed = 5f;
        }
        return minion;
    }

    private static void Hittable(GameObject body)
    {
        // Being on EnemyLayer lets enemies pass through the level's triggers.
        body.tag = "Enemy";
        body.layer = EnemyLayer;
        Enemy enemy = body.AddComponent<Enemy>();
        enemy.hittedSound = _hitSound;
        enemy.deathSound = _deathSound;
        enemy.deathExplosion = _explosion;
    }

    private static GameObject Shot()
    {
        GameObject shot = Hidden("Shot", Vector3.zero);
        shot.layer = ShotLayer;
        Box(shot, new Vector3(0.3f, 0.3f, 0.3f), true);
        Projectile projectile = shot.AddComponent<Projectile>();
        projectile.rigi = shot.AddComponent<Rigidbody>();
        // From ShotStart at x 1, 0.2 s at speed 15 carries a shot to x 4.
        projectile.speed = 15f;
        projectile.particles = Make("Trail", Vector3.zero, shot.transform).AddComponent<ParticleSystem>();
        ParticleSystem.MainModule trail = projectile.particles.main;
        // The trail's particles outlive the shot by 0.5 s.
        trail.startLifetime = 0.5f;
        projectile.explosion = _explosion;
        projectile.impactSound = Sound("ImpactSound", 0.3f);
        return shot;
    }

    private static GameObject Blast(string name, bool boss)
    {
        GameObject blast = Hidden(name, Vector3.zero);
        ParticleSystem.MainModule main = blast.AddComponent<ParticleSystem>().main;
        main.startLifetime = 0.5f;
        blast.AddComponent<Explosion>().boosExplosion = boss;
        return blast;
    }

    private static GameObject Sound(string name, float seconds)
    {
        GameObject sound = Hidden(name, Vector3.zero);
        // Clip length in samples is seconds × 44100 at 44100 Hz mono. For example, 0.2 s gives
        // 8820 samples.
        sound.AddComponent<AudioSource>().clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        sound.AddComponent<SoundEffect>();
        return sound;
    }

    private static T Trigger<T>(string name, float x) where T : Component, new()
    {
        GameObject zone = Make(name, new Vector3(x, 1f));
        zone.layer = TriggerLayer;
        // Centred at y 1, the box spans y from -1 to 3 and x from 0.5 either side of its centre.
        Box(zone, new Vector3(1f, 4f, 2f), true);
        return zone.AddComponent<T>();
    }

    private static void Solid(string name, Vector3 position, Vector3 size)
    {
        GameObject solid = Make(name, position);
        solid.layer = GroundLayer;
        Box(solid, size, false);
    }

    private static void Box(GameObject body, Vector3 size, bool trigger)
    {
        BoxCollider box = body.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
    }

    private static (Transform, Transform) Feet(Transform body, float x) =>
        (Point("GroundCheck", body, new Vector3(x, -0.9f)), Point("GroundCheckEnd", body, new Vector3(x, -1.1f)));

    /// <summary>
    /// The offset is added in world space. The point takes its parent's rotation.
    /// </summary>
    private static Transform Point(string name, Transform parent, Vector3 offset) => Make(name, parent.position + offset, parent).transform;

    private static GameObject Hidden(string name, Vector3 position)
    {
        GameObject hidden = Make(name, position);
        hidden.SetActive(false);
        return hidden;
    }

    private static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        var made = new GameObject(name);
        // The parent is set first, so the position below is in world space and the identity local
        // rotation gives the child its parent's facing.
        made.transform.parent = parent;
        made.transform.localRotation = Quaternion.identity;
        made.transform.position = position;
        return made;
    }
}
