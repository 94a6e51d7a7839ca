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

    public static void Hold(int frames, params string[] names)
    {
        Engine.Hold(names);
        Engine.Step(frames);
    }

}
