/*
 * Loads the sidescroller, jetman and topdown scenes and drives each mover with held inputs. Each
 * test then checks positions, Rigidbody2D velocities, animator floats, static facing flags, UI
 * sliders or trace lines.
 */
using System.IO;
using System.Text.RegularExpressions;
using ORKFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The sidescroller, jetman and top-down movers.
/// </summary>
public class Movers2DTests
{
    static GameObject Find(string name) { return GameObject.Find(name); }

    [Fact]
    public void SidescrollerWalksJumpsAndThrowsASwordOnlyWithThePowers()
    {
        StringWriter trace = Play.Scene("sidescroller");
        GameObject player = Find("Sidescroller");
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();

        Play.Hold(10, "right");
        Assert.True(player.transform.position.x > 0.3f && Mover_2D_Sidescroller.facingRight);
        Play.Hold(10, "left");
        Assert.False(Mover_2D_Sidescroller.facingRight);
        Play.Hold(20);

        // Play.Fresh leaves rollingJumpAcquired and swordAcquired false, so this jump rises at 3
        // to 3.4 and Fire throws nothing.
        Play.Hold(1, "Fly");
        Play.Hold(1, "Fire");
        Assert.InRange(body.velocity.y, 3, 3.4f);
        Assert.Null(Find("Sword(Clone)"));
        Play.Hold(60);

        // After a frame holding o, the jump rises at 4.6 to 5 and Fire throws a sword.
        Play.Hold(1, "o");
        Play.Hold(1, "Fly");
        Play.Hold(1, "Fire");
        Assert.InRange(body.velocity.y, 4.6f, 5);
        GameObject sword = Find("Sword(Clone)");
        // Still facing left from the earlier walk, the sword starts left of the player, mirrored,
        // and moves at -2.
        Assert.True(sword.transform.position.x < player.transform.position.x);
        Assert.Equal(-1, sword.transform.localScale.x);
        Play.Hold(1);
        Assert.Equal(-2, sword.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(2, Regex.Matches(trace.ToString(), "sound AudioManager jumpClip").Count);
        Assert.Single(Regex.Matches(trace.ToString(), "sound AudioManager swordClip"));
    }

    [Fact]
    public void JetmanJumpsThenFliesAlongTheLanceBurningFuel()
    {
        Play.Scene("jetman");
        GameObject jetman = Find("Jetman");
        GameObject flame = jetman.GetComponent<Mover_2D_Jetman>().JetFlame;
        Slider fuel = Find("FuelSlider").GetComponent<Slider>();

        Play.Hold(100);
        Assert.True(fuel.value >= 100);
        Play.Hold(10, "right");
        Assert.True(jetman.transform.position.x > 0.3f);

        // A single frame of space jumps without lighting the flame; the held space after it lights
        // the flame and burns fuel.
        Play.Hold(1, "space");
        Play.Hold(5);
        Assert.False(flame.activeSelf);
        Play.Hold(20, "space");
        Assert.True(flame.activeSelf);
        Assert.InRange(fuel.value, 75, 85);
        Assert.True(jetman.GetComponent<Rigidbody2D>().velocity.y > 5);

        // Holding d with space turns LanceRotator to 90 degrees and pushes the jetman along x.
        Play.Hold(18, "space", "d");
        Assert.Equal(90, Find("LanceRotator").transform.eulerAngles.z, 2);
        Assert.True(jetman.GetComponent<Rigidbody2D>().velocity.x > 3);

        // Flying until the flame goes out leaves the fuel below 1, and a hundred idle frames
        // refill it past half.
        Play.Until(() => !flame.activeSelf, "space");
        Assert.True(fuel.value < 1);
        Play.Hold(100);
        Assert.True(fuel.value > 50);
    }

    [Fact]
    public void TopdownWalksAtOneAndRunsAtTwoFacingTheNumpadDirection()
    {
        Play.Scene("topdown");
        GameObject walker = Find("Walker");
        Animator anim = walker.GetComponent<Animator>();

        Play.Hold(2, "Right", "Up");
        Assert.Equal(new Vector2(1, 1), walker.GetComponent<Rigidbody2D>().velocity);
        // In these asserts AnimNumber is the numpad digit of the direction (9 up-right, 1
        // down-left, 2 down), and ArrowDown reads 1 walking and 7 running.
        Assert.Equal((9, 1), ((int)anim.GetFloat("AnimNumber"), (int)anim.GetFloat("ArrowDown")));
        Play.Hold(2, "Left", "Down", "Run");
        Assert.Equal(new Vector2(-2, -2), walker.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal((1, 7), ((int)anim.GetFloat("AnimNumber"), (int)anim.GetFloat("ArrowDown")));
        Play.Hold(1);
        Assert.Equal(new Vector2(0, 0), walker.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void WithAlwaysRunAllowedRunTogglesRunning()
    {
        Play.Scene("topdown");
        ORK.Game.Variables.Set("ORK_AlwaysRunBool", true);
        Animator anim = Find("Walker").GetComponent<Animator>();

        // With ORK_AlwaysRunBool set, each Run press toggles running: the first press gives
        // ArrowDown 7 and the second gives 1.
        Play.Hold(1, "Run");
        Play.Hold(2, "Down");
        Assert.Equal((2, 7), ((int)anim.GetFloat("AnimNumber"), (int)anim.GetFloat("ArrowDown")));
        Play.Hold(1, "Run");
        Play.Hold(2, "Down");
        Assert.Equal(1, anim.GetFloat("ArrowDown"));
    }

    [Fact]
    public void TheWalkerIsHeldAtXClampAndYClampAndWalksFreelyAway()
    {
        Play.Scene("topdown");
        Transform walker = Find("Walker").transform;

        Play.Hold(60, "Left");
        Assert.Equal(-1, walker.position.x, 3);
        // Five frames back move exactly 0.1 away from the clamp, so the walker is not held there.
        Play.Hold(5, "Right");
        Assert.Equal(-0.9f, walker.position.x, 3);
        Play.Hold(60, "Up");
        Assert.Equal(1, walker.position.y, 3);
        Play.Hold(5, "Down");
        Assert.Equal(0.9f, walker.position.y, 3);
    }

    [Fact]
    public void TheWalkersSortingOrderRisesAsItWalksDown()
    {
        Play.Scene("topdown");
        GameObject walker = Find("Walker");

        Play.Hold(1);
        Assert.Equal(50, walker.GetComponent<SpriteRenderer>().sortingOrder);
        Play.Hold(50, "Down");
        // Fifty frames down raise the order from 50 to about 150.
        Assert.InRange(walker.GetComponent<SpriteRenderer>().sortingOrder, 149, 151);
    }
}
