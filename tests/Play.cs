// Test helper: a fresh run of the example with its own saved PlayerPrefs.
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Play : System.IDisposable
    {
        readonly string prefs = Path.GetTempFileName();
        public readonly Host Host;

        /// <summary>Starts at the menu with these saved values ("key", value, ...).</summary>
        public Play(params object[] saved)
        {
            string[] lines = new string[saved.Length / 2];
            for (int i = 0; i < lines.Length; i++) lines[i] = saved[2 * i] + "\t" + saved[2 * i + 1];
            File.WriteAllLines(prefs, lines);
            Host = new Host(prefs);
        }

        public string Do(string commands) { return Host.Run(commands); }
        public string Screen { get { return Host.Screen(); } }
        public static GameObject Find(string name) { return GameObject.Find(name); }

        public void Dispose() { File.Delete(prefs); }
    }
}
