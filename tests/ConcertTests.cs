/*
 * Loads the concert scene, presses inputs through Play.Hold and checks ConcertControl_Script
 * through its animator floats, its hint sprites, the ORK variable DialogueSentence and the trace.
 * Each trace line begins with the frame counted from the load, so the first Play.Hold(1) logs as
 * frame 1, and several asserts pin events to these numbers.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ORKFramework;
using UnityEngine;
using Xunit;

public class ConcertTests
{
    /// <summary>
    /// Found by name on each call, so it reads the control of the scene loaded last.
    /// </summary>
    static ConcertControl_Script Concert() { return GameObject.Find("ConcertControl").GetComponent<ConcertControl_Script>(); }

    [Fact]
    public void AcceptStrumsTheClipOfTheFacingAndTheGuitarReturnsToIdle()
    {
        StringWriter trace = Play.Scene("concert");
        Animator guitar = Concert().guitarAnim;

        Play.Hold(1, "Accept");
        Assert.Contains("1 sound guitarSource2 strum0_B pitch 1", trace.ToString());
        Assert.Equal(1, guitar.GetFloat("ModeNumber"));
        Assert.False(Concert().returnSprite.activeSelf);
        // Fifty-two frames later the guitar is back at ModeNumber 0.
        Play.Hold(52);
        Assert.Equal(0, guitar.GetFloat("ModeNumber"));

        // Holding Up with the same button picks strum8_B rather than strum0_B, and the arrow hint
        // is then hidden.
        Play.Hold(1, "Up", "Accept");
        Assert.Contains("sound guitarSource2 strum8_B", trace.ToString());
        Assert.False(Concert().guitArrowSprite.activeSelf);
    }

    [Fact]
    public void EachInstrumentPlaysWithItsAnimationAndHidesItsHint()
    {
        StringWriter trace = Play.Scene("concert");
        ConcertControl_Script concert = Concert();

        Play.Hold(1, "Run", "Accept");
        Assert.Equal(2, concert.guitarAnim.GetFloat("ModeNumber"));
        Play.Hold(1);
        // Counting from the load: Slap alone on frame 3 plays a drum, Run with Slap on frame 5 the
        // gong, and Jump on frame 6 the synth with the pong animation. The empty frames between
        // them keep these numbers.
        Play.Hold(1, "Slap");
        Play.Hold(1);
        Play.Hold(1, "Run", "Slap");
        Play.Hold(1, "Jump");

        string played = trace.ToString();
        Assert.Contains("sound guitarSource3 solo6", played);
        // The backreference makes the drum clip number equal the digit in the animation name.
        Assert.Matches("anim dedusAnim play ConcertDedus_Drum(\\d)_Clip\n3 sound drumSource drumClip\\1", played);
        Assert.Contains("5 anim dedusAnim play ConcertDedus_Gong_Clip\n5 sound gongSource gongClip1", played);
        Assert.Contains("6 anim pongAnim play ConcertPongorma_Playing_Clip", played);
        Assert.Matches("6 sound synthSource synthClip[0-4]", played);
        Assert.False(concert.guitShiftSprite.activeSelf || concert.drumSprite.activeSelf || concert.gongSprite.activeSelf || concert.keysSprite.activeSelf);
    }

    [Fact]
    public void SingingTakesTheThreeSourcesInTurnAtMostOnceEveryTenSteps()
    {
        StringWriter trace = Play.Scene("concert");

        // The presses land on frames 11, 15, 26 and 37. The press on 15 is refused, so the sings
        // on 11, 26 and 37 are eleven frames apart and each takes the next source.
        Play.Hold(10);
        for (int press = 0; press < 4; press++)
        {
            Play.Hold(1, "Dodge");
            // The second press comes four steps after the first, too soon to sing.
            Play.Hold(press == 0 ? 3 : 10);
        }

        // singSource\d? also matches the first source, which has no digit.
        string[] sources = Regex.Matches(trace.ToString(), "sound (singSource\\d?) singClip").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal(new[] { "singSource", "singSource2", "singSource3" }, sources);
        Assert.False(Concert().singSprite.activeSelf);
    }

    [Fact]
    public void TheThirtiethPlayShowsTheFirstDroplet()
    {
        Play.Scene("concert");

        for (int play = 1; play <= 30; play++)
        {
            Assert.False(Concert().dropletNPC_1.activeSelf);
            Play.Hold(1, "Jump");
            Play.Hold(1);
        }
        Assert.True(Concert().dropletNPC_1.activeSelf);
    }

    [Fact]
    public void DodgeWritesANewCapitalisedSentenceToTheDialogue()
    {
        Play.Scene("concert");

        Play.Hold(1, "Dodge");
        string first = ORK.Game.Variables.GetString("DialogueSentence");
        Play.Hold(1);
        Play.Hold(1, "Dodge");
        string second = ORK.Game.Variables.GetString("DialogueSentence");

        Assert.NotEqual(first, second);
        Assert.True(char.IsUpper(first[0]) && char.IsUpper(second[0]));
    }

    [Fact]
    public void SpecialNounsAreTheOnlyNouns()
    {
        Play.Scene("concert");
        // With the list set to the single word zorb, any noun drawn must be zorb.
        GameObject.Find("RandomText").GetComponent<Concert_Random_Text_Script>().specialNouns = new[] { "zorb" };

        for (int press = 0; press < 20; press++)
        {
            Play.Hold(1, "Dodge");
            Play.Hold(1);
            string sentence = ORK.Game.Variables.GetString("DialogueSentence");
            // Only the pronoun, verb, conjunction, verb sentence has no noun.
            Assert.True(sentence.Contains("zorb") || Regex.IsMatch(sentence, "^(I|You|They) \\S+ (or|and|but|yet) \\S+ \\. $"), sentence);
        }
    }
}
