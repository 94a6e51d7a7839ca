/*
 * Builds small scenes by hand with Scenes.Make, Box2D and Box3D after Play.Fresh, with no scene
 * registered, and steps frames to check single components: MasonInput axes, LD41_Enemy_Health
 * against projectile triggers, the 2D and 3D ground checks and LD40_AudioManagerScript's one-shot
 * flag. The ground checks and the audio flag are static fields, so each of those tests steps
 * before reading them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on in the classes the first commit lacked, each through a few
/// objects and the stand-in's frame loop.
/// </summary>
public class MissingClassTests
{
    [Fact]
    public void MasonInputAxesAreRightMinusLeftAndUpMinusDown()
    {
        Play.Fresh();
        MasonInput input = Scenes.Make("Input", 0, 0).AddComponent<MasonInput>();

        Play.Hold(1, "Right", "Up");
        Assert.Equal((1, 1), (input.HorizontalAxisInt, input.VerticalAxisInt));

        // Left and Right together cancel, 1 - 1 = 0, while Down alone gives -1.
        Play.Hold(1, "Left", "Right", "Down");
        Assert.Equal((0, -1), (input.HorizontalAxisInt, input.VerticalAxisInt));
    }

    [Fact]
    public void EnemyHealthTakesOnePerProjectileThenDiesOnTheNextHit()
    {
        Play.Fresh();
        GameObject enemy = Scenes.Make("Enemy", 0, 0);
        enemy.AddComponent<Rigidbody2D>().gravityScale = 0;
        enemy.AddComponent<BoxCollider2D>();
        LD41_Enemy_Health health = enemy.AddComponent<LD41_Enemy_Health>();
        // With health 1, the first hit brings it to 0 without killing. The second hit kills and
        // leaves it at 0.
        health.health = 1;
        GameObject shot = Scenes.Make("Shot", 5, 0);
        shot.tag = "PlayerProjectileTag";
        shot.AddComponent<BoxCollider2D>().isTrigger = true;

        for (int hit = 1; hit <= 2; hit++)
        {
            // The shot sits on the enemy for two steps, then is moved away for a step before the
            // next pass.
            shot.transform.position = new Vector3(0, 0, 0);
            Engine.Step(2);
            Assert.Equal(hit == 2, health.deadBool);
            shot.transform.position = new Vector3(5, 0, 0);
            Engine.Step();
        }
        Assert.Equal(0, health.health);
    }

    [Fact]
    public void GroundCheck2DSeesTheGroundBelowAndAWallOnOneSide()
    {
        Play.Fresh();
        // Ground spans y -1 to 0; the capsule, offset 0.5 with height 1, has its foot at y 0 on
        // top of it.
        Scenes.Box2D("Ground", 0, -0.5f, 20, 1);
        GameObject player = Scenes.Make("Player", 0, 0);
        Collider2D body = player.AddComponent<CapsuleCollider2D>();
        body.offset = new Vector2(0, 0.5f);
        body.size = new Vector2(0.5f, 1);
        player.AddComponent<Check_If_Grounded_Sidescroller>().myLayerMask = 1 << Scenes.Ground;

        Engine.Step();
        Assert.True(Check_If_Grounded_Sidescroller.isGrounded_Sidescroller);
        Assert.False(Check_If_Grounded_Sidescroller.eastSideHit2D || Check_If_Grounded_Sidescroller.westSideHit2D);

        player.transform.position = new Vector3(0, 2, 0);
        // Raised to y 2, the capsule spans x -0.25 to 0.25. The wall spans x 0.25 to 1.25 and y 0
        // to 4, so it meets the capsule on the east side only.
        Scenes.Box2D("Wall", 0.75f, 2, 1, 4);
        Engine.Step();
        Assert.False(Check_If_Grounded_Sidescroller.isGrounded_Sidescroller);
        Assert.True(Check_If_Grounded_Sidescroller.eastSideHit2D);
        Assert.False(Check_If_Grounded_Sidescroller.westSideHit2D);
    }

    [Fact]
    public void GroundCheck3DSeesTheGroundBelowAndAWallOnOneSide()
    {
        Play.Fresh();
        // The ground's top is at y 0, where the foot of the two-high capsule centred at y 1 rests.
        Scenes.Box3D("Ground", 0, -0.5f, 0, new Vector3(20, 1, 20));
        GameObject player = Scenes.Make("Player", 0, 1);
        player.AddComponent<CapsuleCollider>().size = new Vector3(1, 2, 1);
        player.AddComponent<Check_If_Grounded>().myLayerMask = 1 << Scenes.Ground;

        Engine.Step();
        Assert.True(Check_If_Grounded.isGrounded);
        Assert.False(Check_If_Grounded.wallHit);

        player.transform.position = new Vector3(0, 3, 0);
        // The wall spans z 0.5 to 1.5 and y 1 to 5. It meets the unit-wide capsule's front at z
        // 0.5, its north side only.
        Scenes.Box3D("Wall", 0, 3, 1, new Vector3(4, 4, 1));
        Engine.Step();
        Assert.False(Check_If_Grounded.isGrounded);
        Assert.True(Check_If_Grounded.northSideHit && Check_If_Grounded.wallHit);
        Assert.False(Check_If_Grounded.southSideHit || Check_If_Grounded.eastSideHit || Check_If_Grounded.westSideHit);
    }

    [Fact]
    public void AudioManagerPlaysAFlagsClipOnceAndClearsIt()
    {
        System.IO.StringWriter trace = Play.Fresh();
        GameObject manager = Scenes.Make("AudioManager", 0, 0);
        manager.AddComponent<AudioSource>();
        LD40_AudioManagerScript audio = manager.AddComponent<LD40_AudioManagerScript>();
        audio.swordClip = new AudioClip { name = "swordClip" };

        // The flag is set before three steps, yet the trace shows a single swordClip and the flag
        // ends up cleared.
        LD40_AudioManagerScript.sword_SEBool = true;
        Engine.Step(3);

        Assert.False(LD40_AudioManagerScript.sword_SEBool);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(trace.ToString(), "sound AudioManager swordClip"));
    }
}
