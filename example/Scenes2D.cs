/*
 * Builds the four 2D scenes in code: chibi, with the player, a poolman and its respawn, a
 * propeller, a trampoline, two moving platforms, a bomb and clay water; sidescroller; jetman; and
 * topdown. Character2D, Trigger2D, Shot2D, MovingPlatform and AudioManager are the shared
 * builders, used alongside Make, Box2D and Fill from the other parts of Scenes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The 2D scenes: chibi, sidescroller, jetman and topdown. The ground is one box with its top at
/// y = 0, and what stands in the floor is sunk into it, so that nothing trips on a seam; the
/// moving platforms are triggers that carry what stands in them.
/// </summary>
public static partial class Scenes
{
    static void Chibi()
    {
        MasonInputObject();
        AudioManager();
        // Two high and centred at y = -1, so its top is y = 0 and it spans x -15 to 15. The walls,
        // 6 high and centred at y = 2, reach down to y = -1, and their inner faces are at x = -12
        // and 12.
        Box2D("Ground", 0, -1, 30, 2);
        Box2D("WestWall", -13, 2, 2, 6);
        Box2D("EastWall", 13, 2, 2, 6);

        GameObject wayne = Make("ChibiWayne_Prefab", 0, 0);
        wayne.tag = "Player";
        Character2D(wayne, 1);
        wayne.AddComponent<SpriteRenderer>();
        // 1 << 8 is 256, so the feet and side casts see only boxes on the Ground layer.
        wayne.AddComponent<Check_If_Grounded_ChibiWayne>().myLayerMask = 1 << Ground;
        wayne.AddComponent<ChibiWayne_Health>();
        wayne.AddComponent<Moving_Platform_2D_Script>();
        Make("AfterImage", 0, 0, 0, wayne).AddComponent<After_Image>().enabled = false;
        // Sits 0.5 above Wayne's feet, the middle of the one-unit capsule; the particle system for
        // the charge is added to it.
        GameObject charge = Make("ChargedShot", 0, 0.5f, 0, wayne);
        charge.AddComponent<Renderer>();
        Mover_ChibiWayne mover = wayne.AddComponent<Mover_ChibiWayne>();
        mover.chargedShotSystem = charge.AddComponent<ParticleSystem>();
        mover.swordPrefab = Shot2D("Sword", 0.3f);
        mover.bigShotPrefab = Shot2D("BigShot", 0.6f);
        mover.swordScale = 1;
        mover.bigShotForce = 4;
        mover.bigShotLifeTime = 1;
        mover.recoilForce = 3;
        mover.fullyChargedColor = new Color(1, 0.5f, 0, 1);

        GameObject respawn = Make("PoolmanRespawn", 9, 0);
        respawn.AddComponent<ChibiPoolman_SpawnPoint_Behavior>().facing = -1;
        // The poolman at x = 0 is handed to Engine.Prefab and keeps the result in its own
        // poolmanPrefab. The one at x = 4 gets that first object as its poolmanPrefab, and the
        // spawn point at x = 9 facing -1.
        ChibiPoolman_Behavior prefab = Poolman(0);
        prefab.poolmanPrefab = Engine.Prefab(prefab.gameObject);
        ChibiPoolman_Behavior poolman = Poolman(4);
        poolman.poolmanPrefab = prefab.gameObject;
        poolman.respawnPoint = respawn;
        // 0.2 wide and 1 high, centred at y = 0.5, so it spans from the floor to one unit up at x
        // = 1.
        Trigger2D("Node", 1, 0.5f, 0.2f, 1);

        // Centred at y = -0.25 and 0.5 high, it spans y -0.5 to 0, flush with the floor top.
        Box2D("Propeller", -6, -0.25f, 1, 0.5f).AddComponent<ChibiPropellerScript>();
        GameObject trampolineRoot = Make("TrampolineRoot", -9, 0);
        trampolineRoot.AddComponent<Animator>();
        Trigger2D("Trampoline", -9, 0.15f, 1, 0.3f, trampolineRoot).gameObject.AddComponent<ChibiTrampolineScript>();

        // Platform goes between x = -2 and -5 at floor level. Carpet goes between x = 4 and -4
        // with its bottom at y = 2.6, so its trigger spans y 2.6 to 3.4.
        MovingPlatform("Platform", -2, -5, 0);
        MovingPlatform("Carpet", 4, -4, 2.6f);
        GameObject bomb = Make("Bomb", -2, 2);
        bomb.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        bomb.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        bomb.AddComponent<Moving_Platform_2D_BombVersion_Script>();

        ClayWaterScript clayWater = Make("ClayWater", -3, -0.5f).AddComponent<ClayWaterScript>();
        clayWater.repeatRate = 1;
        clayWater.waters = new GameObject[3];
        // Three waters as children of ClayWater at x = -3, -2 and -1; only the first starts
        // active.
        for (int i = 0; i < 3; i++)
        {
            clayWater.waters[i] = Make("Water" + i, -3 + i, -0.5f, 0, clayWater.gameObject);
            clayWater.waters[i].SetActive(i == 0);
        }
    }

    /// <summary>An enemy that melts in, walks and turns at walls and at the Node.</summary>
    static ChibiPoolman_Behavior Poolman(float x)
    {
        GameObject poolman = Make("ChibiPoolman", x, 0);
        poolman.tag = "Enemy";
        Character2D(poolman, 1);
        poolman.AddComponent<SpriteRenderer>();
        poolman.AddComponent<LD41_Enemy_Health>();
        Make("PoolmanFace", x, 0.7f, 0, poolman).SetActive(false);
        ChibiPoolman_Behavior behavior = poolman.AddComponent<ChibiPoolman_Behavior>();
        behavior.speed = 5;
        behavior.maxSpeed = 1;
        behavior.myLayerMask = 1 << Ground;
        return behavior;
    }

    /// <summary>A thrown shot: a prefab with a body without gravity and a trigger.</summary>
    static GameObject Shot2D(string name, float size)
    {
        // The trigger is built at the origin, size by size. A gravity scale of 0 keeps a thrown
        // shot level, and the value returned is Engine.Prefab's result.
        GameObject shot = Trigger2D(name, 0, 0, size, size).gameObject;
        shot.tag = "PlayerProjectileTag";
        shot.AddComponent<Rigidbody2D>().gravityScale = 0;
        return Engine.Prefab(shot);
    }

    /// <summary>
    /// A trigger tagged MovingPlatform, 2 wide and 0.8 high from y, going between two points.
    /// </summary>
    static void MovingPlatform(string name, float fromX, float toX, float y)
    {
        // Centred at y + 0.4 with a height of 0.8, the trigger spans y to y + 0.8. Both path
        // points sit at that same centre height, so the platform moves only along x.
        GameObject platform = Trigger2D(name, fromX, y + 0.4f, 2, 0.8f).gameObject;
        platform.tag = "MovingPlatform";
        PointPathScript path = platform.AddComponent<PointPathScript>();
        path.speed = 0.02f;
        path.pauseTime = 0.2f;
        path.points = new[] { Make(name + "Point0", fromX, y + 0.4f).transform, Make(name + "Point1", toX, y + 0.4f).transform };
    }

    /// <summary>
    /// A character standing on its feet: a body and a capsule half a unit wide and one high above
    /// its position, and an Animator.
    /// </summary>
    static void Character2D(GameObject go, float gravityScale)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = gravityScale;
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        CapsuleCollider2D capsule = go.AddComponent<CapsuleCollider2D>();
        // Offset 0.5 and height 1 run the capsule from the position to one unit above it, so the
        // feet are at the transform. Check_If_Grounded_2D casts its circle 0.1 above that point,
        // with radius 0.25 × 0.7 = 0.175.
        capsule.offset = new Vector2(0, 0.5f);
        capsule.size = new Vector2(0.5f, 1);
        go.AddComponent<Animator>();
    }

    static BoxCollider2D Trigger2D(string name, float x, float y, float width, float height, GameObject parent = null)
    {
        BoxCollider2D trigger = Make(name, x, y, 0, parent).AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(width, height);
        trigger.isTrigger = true;
        return trigger;
    }

    static void AudioManager()
    {
        // The AudioSource goes on the same object, where the manager's Start looks it up. Fill
        // gives the three empty clip fields placeholder clips named after them.
        GameObject audio = Make("AudioManager", 0, 0);
        audio.AddComponent<AudioSource>();
        Fill(audio.AddComponent<LD40_AudioManagerScript>());
    }

    static void Sidescroller()
    {
        AudioManager();
        Box2D("Ground", 0, -1, 30, 2);
        Box2D("Wall", 6, 2, 2, 6);
        GameObject player = Make("Sidescroller", 0, 0);
        Character2D(player, 1);
        player.AddComponent<Check_If_Grounded_Sidescroller>().myLayerMask = 1 << Ground;
        player.AddComponent<Mover_2D_Sidescroller>().swordPrefab = Shot2D("Sword", 0.3f);
    }

    static void Jetman()
    {
        Box2D("Ground", 0, -1, 60, 2);
        GameObject jetman = Make("Jetman", 0, 0);
        Character2D(jetman, 1);
        GameObject rotator = Make("LanceRotator", 0, 0.5f, 0, jetman);
        // The rotator starts at z = 180, the same as lanceAngle, and SpriteFacingJetman reports
        // that z angle each frame.
        rotator.transform.eulerAngles = new Vector3(0, 0, 180);
        rotator.AddComponent<SpriteFacingJetman>();
        GameObject flame = Make("JetFlame", 0, 0, 0, jetman);
        flame.SetActive(false);
        jetman.AddComponent<Check_If_Grounded_Jetman>().myLayerMask = 1 << Ground;
        Mover_2D_Jetman mover = jetman.AddComponent<Mover_2D_Jetman>();
        mover.SFJ_Object = rotator;
        mover.JetFlame = flame;
        mover.lanceAngle = 180;
        mover.maxJetFuel = 100;
        mover.jetSpeedMult = 0.4f;
        mover.fuelSlider = Make("FuelSlider", 0, 0).AddComponent<Slider>();
    }

    static void Topdown()
    {
        MasonInputObject();
        GameObject walker = Make("Walker", 0, 0);
        // A gravity scale of 0, so the top-down walker does not fall.
        walker.AddComponent<Rigidbody2D>().gravityScale = 0;
        walker.AddComponent<Animator>();
        walker.AddComponent<Mover2D>();
        walker.AddComponent<SpriteRenderer>();
        walker.AddComponent<Moving_Layer_Order>();
        Clamp_XY_Position clamp = walker.AddComponent<Clamp_XY_Position>();
        clamp.xClamp = -1;
        clamp.yClamp = 1;
    }
}
