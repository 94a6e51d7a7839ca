/*
 * Plays the chibi scene from a fresh load in each test and checks the player's moves and the
 * poolman enemy through held inputs, step counts and the trace that Play.Scene returns. Wayne,
 * Body and Anim look the player and his parts up by name on every call, and Count tallies trace
 * entries by regular expression. The animator floats AnimNumber and ModeNumber serve as the
 * visible state. Trace lines for sounds and instantiations are counted to check that an effect
 * happened a set number of times.
 */
using System.IO;
using System.Text.RegularExpressions;
using ORKFramework;
using UnityEngine;
using Xunit;

public class ChibiTests
{
    static GameObject Wayne() { return GameObject.Find("ChibiWayne_Prefab"); }
    static Rigidbody2D Body() { return Wayne().GetComponent<Rigidbody2D>(); }
    static Animator Anim() { return Wayne().GetComponent<Animator>(); }
    /// <summary>
    /// The trace keeps everything written since the scene loaded, so a count covers the whole test
    /// so far. The patterns used here are plain words and spaces, so they match literally.
    /// </summary>
    static int Count(StringWriter trace, string pattern) { return Regex.Matches(trace.ToString(), pattern).Count; }

    [Fact]
    public void RightAndLeftWalkWithTheirAnimation()
    {
        Play.Scene("chibi");

        Play.Hold(10, "Right");
        Assert.True(Wayne().transform.position.x > 0.3f);
        // Comparing a tuple checks AnimNumber and ModeNumber together, each truncated to an int.
        Assert.Equal((1, 1), ((int)Anim().GetFloat("AnimNumber"), (int)Anim().GetFloat("ModeNumber")));

        Play.Hold(20, "Left");
        Assert.True(Wayne().transform.position.x < 0);
        Assert.Equal((2, 1), ((int)Anim().GetFloat("AnimNumber"), (int)Anim().GetFloat("ModeNumber")));
    }

    [Fact]
    public void JumpLeavesTheGroundAndJumpsOnceMoreInTheAir()
    {
        StringWriter trace = Play.Scene("chibi");

        Play.Hold(1, "Jump");
        Play.Hold(5);
        Assert.True(Wayne().transform.position.y > 0.1f);
        // The second press comes in the air at step 7, and by step 8 the upward speed must exceed
        // 2. The third press at step 9 is expected to add nothing, so the jump clip is counted
        // twice.
        Play.Hold(1, "Jump");
        Play.Hold(1);
        Assert.True(Body().velocity.y > 2);
        Play.Hold(1, "Jump");
        Play.Hold(1);

        Assert.Equal(2, Count(trace, "sound AudioManager jumpClip"));
        Assert.Equal(4, Anim().GetFloat("ModeNumber"));
    }

    [Fact]
    public void DodgeDashesInTheFacingForHalfASecondAndNotAgainBeforeFiftySteps()
    {
        Play.Scene("chibi");
        After_Image afterImage = Wayne().GetComponentInChildren<After_Image>();

        // A dodge on the very first step must not show the after-image one step later.
        Play.Hold(1, "Dodge");
        Play.Hold(1);
        Assert.False(afterImage.enabled);
        Play.Hold(50);
        Play.Hold(2, "Dodge");
        Assert.True(afterImage.enabled && Wayne().GetComponent<Mover_ChibiWayne>().ignoringEnemiesBool);
        Assert.Equal(9, Anim().GetFloat("ModeNumber"));
        Assert.True(Body().velocity.x > 2.5f);
        Play.Hold(24);
        Assert.False(afterImage.enabled);

        // The dash started at step 53 or 54. Presses over steps 79–88 start nothing, but the press
        // at step 109 does, so the wait ends between those.
        Play.Hold(10, "Dodge");
        Assert.False(afterImage.enabled);
        Play.Hold(20);
        Play.Hold(1, "Dodge");
        Assert.True(afterImage.enabled);
    }

    [Fact]
    public void DodgeInTheAirDashesLevel()
    {
        Play.Scene("chibi");

        Play.Hold(50);
        Play.Hold(1, "Jump");
        Play.Hold(8);
        Play.Hold(1, "Dodge");
        // The height is taken at the dodge's first step; holding Dodge for 9 more steps must keep
        // y to three decimals, then it falls within 10 free steps.
        float height = Wayne().transform.position.y;
        Play.Hold(9, "Dodge");
        Assert.Equal(height, Wayne().transform.position.y, 3);
        Assert.Equal(10, Anim().GetFloat("ModeNumber"));
        Assert.True(Body().velocity.x > 3);
        Play.Hold(10);
        Assert.True(Wayne().transform.position.y < height);
    }

    [Fact]
    public void SlapThrowsASwordFromTheFacingSideAndAHeldSlapTheBigShot()
    {
        StringWriter trace = Play.Scene("chibi");

        Play.Hold(1, "Left");
        Play.Hold(1, "Slap");
        GameObject sword = GameObject.Find("Sword(Clone)");
        Assert.True(sword.transform.position.x < Wayne().transform.position.x);
        // After one step facing left, the sword is spawned left of the player and mirrored by a
        // scale x of -1.
        Assert.Equal(-1, sword.transform.localScale.x);

        // After Slap is held for 70 steps and released for 2, the big shot must exist and the
        // sword clip must have played twice over both presses.
        Play.Hold(70, "Slap");
        Play.Hold(2);
        Assert.NotNull(GameObject.Find("BigShot(Clone)"));
        Assert.Equal(2, Count(trace, "sound AudioManager swordClip"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TouchingThePoolmanHurtsWithARecoilUnlessEasy(bool easy)
    {
        Play.Scene("chibi");
        // The difficulty flag is set after the scene loads, before any step runs.
        if (easy) ORK.Game.Variables.Set("ORK_SidescrollerDifficulty_Easy", true);

        Play.Until(() => Anim().GetFloat("ModeNumber") == 7, "Right");
        Play.Hold(1);
        // One step after ModeNumber first reaches 7, the x speed must be negative without easy and
        // zero or more with it; either way ModeNumber later reaches 8.
        Assert.Equal(easy, Body().velocity.x >= 0);

        Play.Until(() => Anim().GetFloat("ModeNumber") == 8);
    }

    [Fact]
    public void PoolmanMeltsInWalksTurnsAndIsReplacedWhenShot()
    {
        StringWriter trace = Play.Scene("chibi");
        ChibiPoolman_Behavior poolman = GameObject.Find("ChibiPoolman").GetComponent<ChibiPoolman_Behavior>();
        Animator poolmanAnim = poolman.GetComponent<Animator>();

        // At step 70 the poolman is in ModeNumber 2 at x 4, and by step 80 in ModeNumber 1. It
        // turns beyond x 11 and turns back between x 1 and 2.
        Play.Hold(70);
        Assert.Equal(2, poolmanAnim.GetFloat("ModeNumber"));
        Assert.Equal(4, poolman.transform.position.x, 2);
        Play.Hold(10);
        Assert.Equal(1, poolmanAnim.GetFloat("ModeNumber"));
        Play.Until(() => poolman.facing == -1);
        Assert.True(poolman.transform.position.x > 11);
        Play.Until(() => poolman.facing == 1);
        Assert.InRange(poolman.transform.position.x, 1, 2);

        Play.Until(() => poolman.transform.position.x - Wayne().transform.position.x < 1.3f, "Right");
        Play.Hold(1, "Slap");
        Play.Hold(30);
        Assert.Equal(3, poolmanAnim.GetFloat("ModeNumber"));
        Play.Until(() => GameObject.Find("ChibiPoolman(Clone)") != null);
        ChibiPoolman_Behavior replacement = GameObject.Find("ChibiPoolman(Clone)").GetComponent<ChibiPoolman_Behavior>();
        // The replacement appears at (9, 0, 0) facing left. Sixty steps on, the first poolman
        // compares equal to null, as Unity's == does for a destroyed object.
        Assert.Equal(new Vector3(9, 0, 0), replacement.transform.position);
        Assert.Equal(-1, replacement.facing);
        Play.Hold(60);
        Assert.Equal(1, replacement.GetComponent<Animator>().GetFloat("AnimNumber"));
        Assert.True(poolman == null);
        Assert.Equal(1, Count(trace, "instantiate ChibiPoolman"));
    }

    [Fact]
    public void EachKillGivesOneNewPoolmanThatMeltsInAndWalks()
    {
        StringWriter trace = Play.Scene("chibi");

        Play.Hold(75, "Right");
        Play.Hold(5);
        Play.Hold(1, "Slap");
        for (int i = 0; i < 20; i++)
        {
            Play.Hold(30);
            Play.Hold(1, "Slap");
        }
        // After twenty slaps 30 steps apart, only two poolmen were instantiated; the second
        // replacement carries (Clone) twice because it is copied from the first.
        Assert.Equal(2, Count(trace, "instantiate ChibiPoolman"));
        GameObject third = GameObject.Find("ChibiPoolman(Clone)(Clone)");
        Assert.Equal(1, third.GetComponent<Animator>().GetFloat("ModeNumber"));
        Assert.True(third.transform.position.x < 8);
    }

    [Fact]
    public void APoolmanShotDuringItsMeltInIsReplacedOnceWithItsFaceHidden()
    {
        StringWriter trace = Play.Scene("chibi");

        Play.Hold(52, "Right");
        Play.Hold(1, "Dodge");
        Play.Hold(12);
        // A dodge at step 53 and a slap at step 66 must destroy the first poolman, instantiate
        // just one replacement and never activate PoolmanFace.
        Play.Hold(1, "Slap");
        Play.Until(() => GameObject.Find("ChibiPoolman") == null);
        Assert.Equal(1, Count(trace, "instantiate ChibiPoolman"));
        Assert.Equal(0, Count(trace, "active PoolmanFace true"));
    }
}
