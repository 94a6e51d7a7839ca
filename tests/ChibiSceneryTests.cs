/*
 * Loads the chibi scene afresh in each test through the Play helper, then checks the scenery by
 * holding inputs, moving objects by hand and stepping. The tests assert on positions, parents,
 * animator floats and active flags. Wayne and Mover look the player up by name on every call.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The chibi scene's scenery: trampoline, propeller, moving platforms, the bomb and water.
/// </summary>
public class ChibiSceneryTests
{
    static GameObject Wayne() { return GameObject.Find("ChibiWayne_Prefab"); }
    static Mover_ChibiWayne Mover() { return Wayne().GetComponent<Mover_ChibiWayne>(); }

    [Fact]
    public void WalkingLeftCrossesThePropellerThenTheTrampolineLaunches()
    {
        Play.Scene("chibi");

        Play.Until(() => Wayne().transform.position.x < -6, "Left");
        Assert.True(Mover().isStandingOnPropeller);
        Play.Until(() => Wayne().transform.position.x < -7, "Left");
        Assert.False(Mover().isStandingOnPropeller);

        // The first step with an upward speed above 3 counts as the launch; it must come between x
        // -9.8 and -8.2 and leave the trampoline's ModeNumber at 1.
        Play.Until(() => Wayne().GetComponent<Rigidbody2D>().velocity.y > 3, "Left");
        Assert.InRange(Wayne().transform.position.x, -9.8f, -8.2f);
        Assert.Equal(1, GameObject.Find("TrampolineRoot").GetComponent<Animator>().GetFloat("ModeNumber"));
    }

    [Fact]
    public void ThePlayerRidesAPlatformAndACarpetTakesHimOffItButNotBack()
    {
        Play.Scene("chibi");
        Transform platform = GameObject.Find("Platform").transform;
        Transform carpet = GameObject.Find("Carpet").transform;

        // Put just below the platform's position, the player must become its child within 30 steps
        // and sit on its x to two decimals.
        Wayne().transform.position = platform.position + new Vector3(0, -0.4f, 0);
        Play.Hold(30);
        Assert.Same(platform, Wayne().transform.parent);
        Assert.Equal(platform.position.x, Wayne().transform.position.x, 2);

        carpet.position = platform.position;
        Play.Hold(1);
        Assert.Same(carpet, Wayne().transform.parent);
        // Once the carpet holds the player, neither lifting the platform by 5 nor moving it back
        // onto the carpet gives him back to it.
        platform.position += new Vector3(0, 5, 0);
        Play.Hold(1);
        Assert.Same(carpet, Wayne().transform.parent);
        platform.position = carpet.position;
        Play.Hold(1);
        Assert.Same(carpet, Wayne().transform.parent);
    }

    [Fact]
    public void TheBombSticksToTheFirstPlatformItEnters()
    {
        Play.Scene("chibi");
        Transform bomb = GameObject.Find("Bomb").transform;

        Play.Hold(40);
        Assert.Same(GameObject.Find("Platform").transform, bomb.parent);
        // Moving the carpet onto the bomb must not reparent it; the platform it entered first
        // keeps it.
        GameObject.Find("Carpet").transform.position = bomb.position;
        Play.Hold(1);
        Assert.Same(GameObject.Find("Platform").transform, bomb.parent);
    }

    [Fact]
    public void APlatformGoesThroughItsPointsInALoopPausingAtEach()
    {
        Play.Scene("chibi");
        Transform platform = GameObject.Find("Platform").transform;

        // After 175 steps the platform is at x -5 and still there at step 185 (its pause). It has
        // moved on by step 205 and reaches x -2 by step 355.
        Play.Hold(175);
        Assert.Equal(-5, platform.position.x, 3);
        Play.Hold(10);
        Assert.Equal(-5, platform.position.x, 3);
        Play.Hold(20);
        Assert.True(platform.position.x > -5);
        Play.Hold(150);
        Assert.Equal(-2, platform.position.x, 3);
    }

    [Fact]
    public void OneWaterIsShownAtATimeInTurn()
    {
        Play.Scene("chibi");
        GameObject[] waters = GameObject.Find("ClayWater").GetComponent<ClayWaterScript>().waters;

        // Each round checks one step past a 50-step boundary; the shown index runs 1, 2, 0, 1, so
        // the turn wraps after the third water.
        foreach (int shown in new[] { 1, 2, 0, 1 })
        {
            Play.Hold(1);
            for (int i = 0; i < 3; i++) Assert.Equal(i == shown, waters[i].activeSelf);
            Play.Hold(49);
        }
    }
}
