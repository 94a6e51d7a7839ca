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

    public static void Hold(int frames, params string[] names)
    {
        Engine.Hold(names);
        Engine.Step(frames);
    }

}
