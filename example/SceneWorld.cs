/*
 * Builds the world scene in code, registered under the name world. It lays an 80 by 80 ground box
 * on the Ground layer. On it go the player Wayne with his body, ground checks, mover, health and
 * orbiter children, two PokedMen, a patrol walking three nodes, a windmill and an ocean trigger,
 * each made through Make from the other part of Scenes.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The 3D world: Wayne with his orbiters, two PokedMen, a patrol, a windmill turning around the
/// origin and the ocean, on ground with its top at y = 0.
/// </summary>
public static partial class Scenes
{
    static void World()
    {
        MasonInputObject();
        // One unit high and centred at y = -0.5, so its top face is y = 0, where Wayne and the
        // enemies stand.
        Box3D("Ground", 0, -0.5f, 0, new Vector3(80, 1, 80));

        GameObject wayne = Make("Wayne", 0, 1, 0);
        wayne.tag = "Player";
        Rigidbody body = wayne.AddComponent<Rigidbody>();
        body.constraints = RigidbodyConstraints.FreezeRotation;
        // Two high around Wayne's centre at y = 1, so the capsule's bottom rests on the ground top
        // at y = 0.
        wayne.AddComponent<CapsuleCollider>().size = new Vector3(1, 2, 1);
        wayne.AddComponent<AudioSource>();
        // 1 << 8 is 256, so the ground and wall boxes only report colliders on the Ground layer.
        wayne.AddComponent<Check_If_Grounded>().myLayerMask = 1 << Ground;
        wayne.AddComponent<TwinStickProjectile>();
        // Make sets the world position after parenting, so a child given Wayne's own position sits
        // at local zero.
        Make("AfterImage", 0, 1, 0, wayne).AddComponent<After_Image>().enabled = false;
        Make("MainSprite", 0, 1, 0, wayne).AddComponent<SpriteRenderer>();
        GameObject inverter = Make("Inverter", 0, 1, 0, wayne);
        inverter.AddComponent<SpriteRenderer>().enabled = false;
        // Fill runs first and gives each null AudioClip, Sprite, GameObject, Animator or
        // AudioSource field a placeholder. The lines below overwrite the two sound prefabs and set
        // the slider, which Fill does not handle.
        Mover mover = Fill(wayne.AddComponent<Mover>());
        mover.maxSpeed = 3;
        mover.jumpSpeed = 5;
        mover.SlowFallAmount = 8;
        mover.stepVol = mover.dodgeVol = mover.jumpVol = mover.fallVol = 1;
        mover.myGlideSoundPrefab = Engine.Prefab(Make("GlideSound", 0, 0));
        mover.myProneAirDashSoundPrefab = Engine.Prefab(Make("ProneDashSound", 0, 0));
        mover.flightSlider = Make("FlightSlider", 0, 0).AddComponent<Slider>();
        Player_Health health = wayne.AddComponent<Player_Health>();
        health.maxHealth = 5;
        health.Inverter = inverter;
        health.Droplet = Engine.Prefab(Make("Droplet", 0, 0));
        health.healthSlider = Make("HealthSlider", 0, 0).AddComponent<Slider>();

        // The projectile prefab is a bare root, and the tag, body and trigger sit on its child, so
        // contacts report the child's tagged object.
        GameObject firing = Make("FiringOrbiter", 0, 1, 0, wayne);
        firing.AddComponent<KnightAnimatorScript>();
        GameObject projectile = Make("Projectile", 0, 0);
        GameObject projectileBody = Make("ProjectileBody", 0, 0, 0, projectile);
        projectileBody.tag = "PlayerProjectileTag";
        projectileBody.AddComponent<Rigidbody>();
        projectileBody.AddComponent<BoxCollider>().isTrigger = true;
        firing.AddComponent<Player_Orbiter_Firing_Script>().Projectile2 = Engine.Prefab(projectile);
        Make("ShieldOrbiter", 0, 1, 0, wayne).AddComponent<Player_Orbiter_Shield_Script>();

        PokedMan("PokedMan", 3, 0);
        PokedMan("PokedManNorth", 0, 1.2f);

        GameObject patrol = Make("Patrol", -6, 0, 6);
        patrol.AddComponent<NavMeshAgent>().speed = 2;
        patrol.AddComponent<SpriteFacingMecanim>();
        Make("SightCone", -6, 0, 6, patrol).AddComponent<SightCone_RayCast>().enabled = false;
        PatrolNodes nodes = patrol.AddComponent<PatrolNodes>();
        nodes.points = new[] { Make("Node0", -8, 0, 8).transform, Make("Node1", -4, 0, 8).transform, Make("Node2", -6, 0, 11).transform };
        nodes.waitAtNodes = true;
        nodes.changeModeOnIdle = true;

        Make("Windmill", 8, 3, 8).AddComponent<ContinuousRotationScript>();

        // The 9 by 2 by 10 trigger centred at (-7.5, 1, 0) covers x from -12 to -3, y from 0 to 2
        // and z from -5 to 5.
        GameObject ocean = Make("Ocean", -7.5f, 1, 0);
        BoxCollider water = ocean.AddComponent<BoxCollider>();
        water.size = new Vector3(9, 2, 10);
        water.isTrigger = true;
        ConcertOcean_Script oceanScript = ocean.AddComponent<ConcertOcean_Script>();
        oceanScript.spRend = ocean.AddComponent<SpriteRenderer>();
        oceanScript.centerPoint = Make("OceanCenter", 14, 0, 0).transform;
        oceanScript.fadeBuffer = 600;
        oceanScript.maxSinkage = 1;
        oceanScript.sinkRate = 0.01f;
    }

    /// <summary>An enemy one unit across on the ground, with its sprite and animator on a child.</summary>
    static void PokedMan(string name, float x, float z)
    {
        // The default one-unit box collider centred at y = 0.5 puts the enemy's base on the ground
        // top.
        GameObject pokedMan = Make(name, x, 0.5f, z);
        pokedMan.tag = "Enemy";
        pokedMan.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
        pokedMan.AddComponent<BoxCollider>();
        pokedMan.AddComponent<Enemy_Chase>();
        pokedMan.AddComponent<SpriteFacing8Direction_Script>();
        GameObject sprite = Make(name + "Sprite", x, 0.5f, z, pokedMan);
        sprite.AddComponent<Animator>();
        sprite.AddComponent<SpriteRenderer>();
        PokedManHealthScript health = pokedMan.AddComponent<PokedManHealthScript>();
        health.meltDownClip = "PokedMan_MeltDown";
        health.initialColor = Color.white;
    }
}
