// Stand-in for ORK Framework: only its game variables, which the scripts set and read.
using System.Collections.Generic;
using UnityEngine;

namespace ORKFramework
{
    public static class ORK
    {
        public static readonly GameHandler Game = new GameHandler();
    }

    public sealed class GameHandler
    {
        public readonly VariableHandler Variables = new VariableHandler();
    }

    public sealed class VariableHandler
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Set(string key, bool value) { Store(key, value, value ? "true" : "false"); }
        public void Set(string key, string value) { Store(key, value, value); }

        /// <summary>False when the key is unset.</summary>
        public bool GetBool(string key) { return Check(key, true); }

        /// <summary>True when the key holds that value.</summary>
        public bool Check(string key, bool value) { return values.TryGetValue(key, out object held) && held is bool b && b == value; }

        public string GetString(string key) { return values.TryGetValue(key, out object held) ? held as string : null; }

        public void Clear() { values.Clear(); }

        void Store(string key, object value, string text)
        {
            values[key] = value;
            Engine.Trace("ork " + key + " = " + text);
        }
    }
}
