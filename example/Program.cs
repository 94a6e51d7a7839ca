using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NordeNex;
using ORKFramework;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads a scene and plays it frame by frame with the input lines typed on
/// standard input, printing the trace and, after each line, what moved and what the UI shows.
/// </summary>
public static class Program
{
    static readonly Dictionary<object, string> shown = new Dictionary<object, string>();

    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        UnityEngine.Random.InitState(1);
        Engine.Output = Console.Out;
        Engine.LoadScene(args.Length > 0 ? args[0] : "loader");
        Print(false);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("cannot run '" + line + "': " + e.Message);
            }
            Print(true);
        }
    }

    /// <summary>
    /// N [NAME ...] plays N frames holding those names; load SCENE, loadindex N, set NAME VALUE.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "load")
        {
            LoadWrapper.LoadScene(words[1], LoadSceneMode.Single);
        }
        else if (words[0] == "loadindex")
        {
            GameObject.Find("BrirotraLoader").GetComponent<BrirotraLoader>().LoadSceneByBuildIndex(int.Parse(words[1]));
        }
        else if (words[0] == "set")
        {
            string value = string.Join(" ", words.Skip(2));
            if (value == "true" || value == "false") ORK.Game.Variables.Set(words[1], value == "true");
            else ORK.Game.Variables.Set(words[1], value);
        }
        else
        {
            Engine.Hold(words.Skip(1).ToArray());
            Engine.Step(int.Parse(words[0]));
        }
    }

    /// <summary>
    /// A line for each object with a body or an agent, or that moved, and for each turn, slider,
    /// canvas group, sprite and image that changed.
    /// </summary>
    static void Print(bool write)
    {
        foreach (GameObject go in Engine.Objects)
        {
            Rigidbody body = go.GetComponent<Rigidbody>();
            Rigidbody2D body2D = go.GetComponent<Rigidbody2D>();
            NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
            Vector3 velocity = body ? body.velocity : body2D ? (Vector3)body2D.velocity : agent ? agent.velocity : Vector3.zero;
            // A child that only went along with its parent has not moved.
            bool moved = Changed(go.transform, go.transform.localPosition.ToString());
            if (write && (body || body2D || agent || moved))
                Console.WriteLine("  " + go.name + " at " + go.transform.position + " v " + velocity);
            bool known = shown.ContainsKey(go);
            string turn = "turn " + go.name + " " + go.transform.eulerAngles;
            if (Changed(go, turn) && known && write) Console.WriteLine("  " + turn);
            if (go.GetComponent<Slider>() is Slider slider && slider)
                Show(slider, "slider " + go.name + " " + slider.value.ToString("0.##"), write);
            if (go.GetComponent<CanvasGroup>() is CanvasGroup group && group)
                Show(group, "alpha " + go.name + " " + group.alpha.ToString("0.###"), write);
            if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite)
                Show(sprite, "sprite " + go.name + " order " + sprite.sortingOrder + (sprite.enabled ? " color " + sprite.color : " hidden"), write);
            if (go.GetComponent<Image>() is Image image && image)
                Show(image, "image " + go.name + " " + (image.sprite ? image.sprite.name : "none") + " fill " + image.fillAmount.ToString("0.###"), write);
        }
    }

    static void Show(object key, string text, bool write)
    {
        if (Changed(key, text) && write) Console.WriteLine("  " + text);
    }

    static bool Changed(object key, string text)
    {
        bool changed = !shown.TryGetValue(key, out string before) || before != text;
        shown[key] = text;
        return changed;
    }
}
