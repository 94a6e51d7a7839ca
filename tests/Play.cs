using System.IO;
using ORKFramework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh engine and ORK store, with the trace written to a string.
/// </summary>
static class Play
{
    public static StringWriter Fresh()
    {
        Engine.Reset();
        ORK.Game.Variables.Clear();
        // Script statics outlive a scene, as in Unity: each test starts from their first values.
        Mover_ChibiWayne.facingRight = Mover_2D_Sidescroller.facingRight = Mover_2D_Jetman.facingRight = true;
        Mover_2D_Sidescroller.rollingJumpAcquired = Mover_2D_Sidescroller.swordAcquired = false;
        ChibiWayne_Health.chibiHurtBool = Moving_Platform_2D_Script.onCarpet = false;
        StringWriter trace = new StringWriter();
        Engine.Output = trace;
        return trace;
    }

    /// <summary>A fresh engine with every scene registered and this one loaded.</summary>
    public static StringWriter Scene(string name)
    {
        StringWriter trace = Fresh();
        Scenes.Register();
        Engine.LoadScene(name);
        return trace;
    }

    /// <summary>The trace lines written since the given length of the trace.</summary>
    public static string Since(StringWriter trace, int from)
    {
        return trace.ToString().Substring(from);
    }

    /// <summary>Plays frames holding the names until done, and fails after 2000 frames.</summary>
    public static void Until(System.Func<bool> done, params string[] names)
    {
        Engine.Hold(names);
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 2000, "still waiting after 2000 frames");
            Engine.Step();
        }
    }

    public static void Hold(int frames, params string[] names)
    {
        Engine.Hold(names);
        Engine.Step(frames);
    }

}
