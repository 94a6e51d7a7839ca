/*
 * Loads the world scene and checks Wayne's mover and health, the orbiters, PokedMan health, the
 * patrol, the windmill and the ocean. Checks go through transforms, Rigidbody velocities, sprite
 * renderers, static flags and the trace. Sounds() lists, in order, the clip names the trace shows
 * Wayne playing. ORK variables switch abilities on (GlideBool, AirDashBool), and IgnoreBattle is
 * read to see a dodge in progress. The windmill test shows that fifty steps make one second, which
 * the timings below follow.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ORKFramework;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>
/// The 3D world: Wayne's mover and health, the orbiters, the PokedMen, the patrol, the windmill
/// and the ocean.
/// </summary>
public class WorldTests
{
    static GameObject Find(string name) { return GameObject.Find(name); }
    static Rigidbody Body() { return Find("Wayne").GetComponent<Rigidbody>(); }
    static Player_Health Health() { return Find("Wayne").GetComponent<Player_Health>(); }
    static string[] Sounds(StringWriter trace) { return Regex.Matches(trace.ToString(), "sound Wayne (\\w+)").Select(m => m.Groups[1].Value).ToArray(); }

    [Fact]
    public void WayneWalksAtMaxSpeedWithStepsInTurnAndRunsAtTwice()
    {
        StringWriter trace = Play.Scene("world");

        // Thirty frames of Left reach the walking top speed of -3 on x. Running doubles it to -6
        // on z, with step sounds alternating from stepSound1.
        Play.Hold(30, "Left");
        Assert.Equal(-3, Body().velocity.x, 0);
        Play.Hold(30, "Down", "Run");
        Assert.Equal(-6, Body().velocity.z, 0);
        Assert.Equal(new[] { "stepSound1", "stepSound", "stepSound1" }, Sounds(trace).Take(3));
        Play.Hold(1);
        Assert.Equal(0, Body().velocity.z, 3);
        Assert.Equal(100, Find("FlightSlider").GetComponent<UnityEngine.UI.Slider>().value);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void JumpThenFallOrGlideHoldingJump(bool glide)
    {
        StringWriter trace = Play.Scene("world");
        if (glide) ORK.Game.Variables.Set("GlideBool", true);

        Play.Hold(1, "Jump");
        // After forty frames holding Jump, a glide keeps the fall above -1.2 and spawns
        // GlideSound. Without a glide Wayne falls faster than -3 and plays fallSound after
        // jumpSound.
        Play.Hold(40, "Jump");
        Assert.True(glide ? Body().velocity.y > -1.2f : Body().velocity.y < -3);
        Play.Until(() => Check_If_Grounded.isGrounded, "Jump");
        Play.Hold(2, "Jump");

        Assert.Equal(glide ? new[] { "jumpSound" } : new[] { "jumpSound", "fallSound" }, Sounds(trace));
        Assert.Equal(glide, trace.ToString().Contains("instantiate GlideSound(Clone)"));
    }

    [Fact]
    public void DodgeDashesForHalfASecondIgnoringBattlesAndNotAgainWithinFiftySteps()
    {
        StringWriter trace = Play.Scene("world");

        // The dodge starts on frame 51 and is over 26 frames later, close to half a second of 25.
        // A press on frame 78 is refused, and one on frame 101, fifty frames after the first,
        // dodges again.
        Play.Hold(50);
        Play.Hold(5, "Down", "Dodge");
        Assert.Equal(-6, Body().velocity.z, 0);
        Assert.True(ORK.Game.Variables.GetBool("IgnoreBattle") && Mover.isDodging);
        Play.Hold(21, "Down");
        Assert.False(ORK.Game.Variables.GetBool("IgnoreBattle") || Mover.isDodging);
        Play.Hold(1, "Down");
        Assert.Equal(-3, Body().velocity.z, 0);

        Play.Hold(1, "Down", "Dodge");
        Assert.False(Mover.isDodging);
        Play.Hold(22, "Down");
        Play.Hold(1, "Down", "Dodge");
        Assert.True(Mover.isDodging);
        Assert.Equal(2, Sounds(trace).Count(s => s == "dodgeSound"));
    }

    [Fact]
    public void ADodgeEndsWhenAPokedManDodgedThroughBeforeIsGone()
    {
        Play.Scene("world");

        Play.Hold(50);
        Play.Hold(1, "Up", "Dodge");
        Play.Hold(30, "Up");
        // The PokedMan dodged through is removed. The next dodge must still end by itself within
        // thirty frames and clear IgnoreBattle.
        Object.Destroy(Find("PokedManNorth"));
        Play.Until(() => Check_If_Grounded.isGrounded);
        Play.Hold(60);
        Play.Hold(1, "Up", "Dodge");
        Assert.True(Mover.isDodging);
        Play.Hold(30);
        Assert.False(ORK.Game.Variables.GetBool("IgnoreBattle") || Mover.isDodging);
    }

    [Fact]
    public void AirDashIsLevelAndAHeldDodgeGoesOnProneUntilLetGo()
    {
        Play.Scene("world");
        ORK.Game.Variables.Set("AirDashBool", true);

        Play.Hold(50);
        Play.Hold(1, "Jump");
        Play.Hold(10);
        Play.Hold(1, "Left", "Dodge");
        float height = Find("Wayne").transform.position.y;
        // Holding Dodge keeps the air dash going prone, level at its starting height and faster
        // than 10 to the left. Letting go ends it, and Wayne falls.
        Play.Hold(30, "Left", "Dodge");
        Assert.True(Mover.isAirDashingProne);
        Assert.Equal(height, Find("Wayne").transform.position.y, 3);
        Assert.True(Body().velocity.x < -10);

        Play.Hold(1, "Left");
        Assert.False(Mover.isAirDashingProne || Mover.isAirDashing);
        Assert.False(ORK.Game.Variables.GetBool("IgnoreBattle"));
        Play.Hold(5, "Left");
        Assert.True(Find("Wayne").transform.position.y < height);
    }

    [Fact]
    public void TouchingAPokedManWoundsPushesUpAndFlashesAtMostEveryOnePointSixSeconds()
    {
        Play.Scene("world");
        Transform wayne = Find("Wayne").transform;
        SpriteRenderer inverter = Find("Inverter").GetComponent<SpriteRenderer>();
        SpriteRenderer main = Find("MainSprite").GetComponent<SpriteRenderer>();

        Play.Hold(1);
        // Health starts at 5. Walking right into a PokedMan wounds him, pushes him up faster than
        // 10 and swaps to the inverted sprite for 26 frames.
        Play.Until(() => Health().currentHealth < 5, "Right");
        Play.Hold(1);
        Assert.True(Body().velocity.y > 10);
        Assert.True(inverter.enabled && !main.enabled);
        Play.Hold(26);
        Assert.True(!inverter.enabled && main.enabled);

        // Held against the PokedMan, he is wounded again only once 1.6 s have passed.
        int frames = 0;
        // Counting the wound's frame, the one after it and the 26 frames of the flash, 50 to 54
        // more frames put the second wound about 80 frames, 1.6 s, after the first.
        Play.Until(() =>
        {
            wayne.position = new Vector3(2.2f, 1, 0);
            Body().velocity = Vector3.zero;
            return Health().currentHealth < 4 || ++frames > 100;
        });
        Assert.InRange(frames, 50, 54);
    }

    [Fact]
    public void WithNoInverterWayneIsStillWoundedAndHisSpriteFlashes()
    {
        Play.Scene("world");
        // Without the Inverter the main sprite alone flashes: it is hidden after the wound and
        // shown again within 80 frames.
        Health().Inverter = null;
        SpriteRenderer main = Find("MainSprite").GetComponent<SpriteRenderer>();

        Play.Hold(40, "Right");
        Assert.Equal(4, Health().currentHealth);
        Assert.False(main.enabled);
        Play.Hold(80);
        Assert.True(main.enabled);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ADodgeBlocksOnlyTheFirstContact(bool dodging)
    {
        Play.Scene("world");
        Transform wayne = Find("Wayne").transform;

        Play.Hold(50);
        Play.Hold(1, "Down", dodging ? "Dodge" : "Jump");
        // Put against the PokedMan's west side: the next step is the first contact.
        wayne.position = new Vector3(2, 1, 0);
        Play.Hold(1);
        // A dodge begun the frame before absorbs the first contact, keeping health at 5, and the
        // next step wounds. A jump gives no block, and its second step adds no wound inside the
        // 1.6 s wait.
        Assert.Equal(dodging ? 5 : 4, Health().currentHealth);
        Play.Hold(1);
        Assert.Equal(4, Health().currentHealth);
    }

    [Fact]
    public void TheOrbitersFaceTheHeldDirectionAndXFiresAShortShot()
    {
        StringWriter trace = Play.Scene("world");
        Transform firing = Find("FiringOrbiter").transform;
        Transform shield = Find("ShieldOrbiter").transform;

        Play.Hold(1, "right", "down", "Left", "Up");
        // In these asserts the lowercase names aim the firing orbiter (right and down give 135)
        // and the capitalised ones aim the shield (Left and Up give 315).
        Assert.Equal(135, firing.eulerAngles.y, 2);
        Assert.Equal(315, shield.eulerAngles.y, 2);
        Play.Hold(1, "left", "x");
        Assert.Equal(270, firing.eulerAngles.y, 2);
        // After x the shot appears only on the fifteenth frame, moving at -3 along x toward 270,
        // and it is gone five frames later.
        Play.Hold(14);
        Assert.Null(Find("Projectile(Clone)"));
        Play.Hold(1);
        Rigidbody shot = Find("ProjectileBody").GetComponent<Rigidbody>();
        Assert.Equal(-3, shot.velocity.x, 3);
        Play.Hold(5);
        Assert.Null(Find("Projectile(Clone)"));
    }

    [Fact]
    public void ThreeHitsFlashAPokedManAndTheFourthMeltsIt()
    {
        Play.Scene("world");
        GameObject pokedMan = Find("PokedManNorth");
        SpriteRenderer sprite = Find("PokedManNorthSprite").GetComponent<SpriteRenderer>();
        Play.Hold(1);
        int quantity = PokedManHealthScript.PokedManQuantity;

        for (int hit = 1; hit <= 4; hit++)
        {
            Play.Hold(1, "up", "x");
            Play.Hold(22, "up");
            // Hits 1 to 3 leave blue at 0 and health at 2, 1 and 0. The fourth hit, at health 0,
            // leaves blue at 1 and melts the PokedMan.
            Assert.Equal(hit < 4 ? 0 : 1, sprite.color.b);
            Assert.Equal(System.Math.Max(0, 3 - hit), pokedMan.GetComponent<PokedManHealthScript>().health);
            Play.Hold(3, "up");
        }

        // Melting turns off chasing and facing, freezes the body, stops collisions and lowers the
        // static count by one. The object is gone within sixty frames.
        Assert.False(pokedMan.GetComponent<Enemy_Chase>().enabled || pokedMan.GetComponent<SpriteFacing8Direction_Script>().enabled);
        Assert.Equal(RigidbodyConstraints.FreezeAll, pokedMan.GetComponent<Rigidbody>().constraints);
        Assert.False(pokedMan.GetComponent<Rigidbody>().detectCollisions);
        Assert.Equal(quantity - 1, PokedManHealthScript.PokedManQuantity);
        Play.Hold(60);
        Assert.True(pokedMan == null);
    }

    [Fact]
    public void ReloadingTheWorldKeepsTheCountOfLivePokedMen()
    {
        Play.Scene("world");
        Play.Hold(1);
        int quantity = PokedManHealthScript.PokedManQuantity;

        // Loading the world again leaves the static count where it was after a frame.
        Engine.LoadScene("world");
        Play.Hold(1);
        Assert.Equal(quantity, PokedManHealthScript.PokedManQuantity);
    }

    [Fact]
    public void ThePatrolWalksItsPointsInALoopWaitingAtEach()
    {
        Play.Scene("world");
        GameObject patrol = Find("Patrol");
        SpriteFacingMecanim facing = patrol.GetComponent<SpriteFacingMecanim>();
        SightCone_RayCast sightCone = patrol.GetComponentInChildren<SightCone_RayCast>();

        Play.Hold(1);
        Assert.Equal(SpriteFacingMecanim.Modes.Idle, facing.mode);
        // The patrol stays idle through its first fifty frames, then runs. Its sight cone is off
        // while running and on again fifty frames later.
        Play.Hold(50);
        Assert.Equal(SpriteFacingMecanim.Modes.Run, facing.mode);
        Assert.False(sightCone.enabled);
        Play.Hold(50);
        Assert.True(sightCone.enabled);

        foreach (string node in new[] { "Node0", "Node1", "Node2", "Node0" })
        {
            Play.Until(() => Vector3.Distance(patrol.transform.position, Find(node).transform.position) < 0.1f);
            Play.Hold(2);
            Assert.Equal(SpriteFacingMecanim.Modes.Idle, facing.mode);
        }
    }

    [Fact]
    public void TheWindmillTurnsAroundTheOriginThirtySixDegreesASecond()
    {
        Play.Scene("world");
        Transform windmill = Find("Windmill").transform;

        Play.Hold(50);
        // Fifty frames at 36 degrees a second turn (8, 3, 8) by 36 degrees about the up axis
        // through the origin.
        Vector3 expected = Quaternion.AngleAxis(36, Vector3.up) * new Vector3(8, 3, 8);
        Assert.True(Vector3.Distance(expected, windmill.position) < 0.01f);
    }

    [Fact]
    public void TheOceanFadesWithDistanceSinksUnderWayneFarOutAndRisesFasterWhenHeLeaves()
    {
        Play.Scene("world");
        Transform ocean = Find("Ocean").transform;
        SpriteRenderer sprite = ocean.GetComponent<SpriteRenderer>();

        Play.Hold(2);
        Assert.Equal(1, sprite.color.a);
        Play.Until(() => Find("Wayne").transform.position.x < -4.5f, "Left");
        Play.Hold(2);
        // Walking out past x -4.5 drops the ocean's alpha to between 0.3 and 0.5, and the ocean
        // then sinks to y 0.
        Assert.InRange(sprite.color.a, 0.3f, 0.5f);
        Play.Until(() => ocean.position.y < 0.01f);
        Play.Hold(20);
        Assert.Equal(0, ocean.position.y, 1);

        // Coming back past x -2.5, twenty frames bring the ocean back up to y 1.
        Play.Until(() => Find("Wayne").transform.position.x > -2.5f, "Right");
        Play.Hold(20);
        Assert.Equal(1, ocean.position.y, 1);
    }
}
