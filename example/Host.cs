// The engine's part for the example: starts scene 0, reads the player's commands, runs frames,
// and shows the screen as text.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Runs a text-driven session on Engine. The constructor clears input and loads scene 0,
    /// Command carries out one text line, and Run replays a batch of lines and returns what they
    /// printed. Every engine frame goes through Frame, which ends the input frame after it.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Lists the axes zeroed when a session starts.
        /// </summary>
        static readonly string[] axes = { "Horizontal", "Vertical", "Jump", "Mouse X", "Mouse Y", "Mouse ScrollWheel" };

        /// <summary>
        /// Reads standard input line by line and stops at end of input or after a quit command.
        /// </summary>
        public static void Main(string[] args)
        {
            Host host = new Host();
            string line;
            while (!host.Quit && (line = System.Console.ReadLine()) != null) host.Command(line);
        }

        /// <summary>Starts scene 0 with fresh input; PlayerPrefs come from prefsFile when given
        /// (else PLAYERPREFS_FILE), and Random from seed.</summary>
        public Host(string prefsFile = null, int seed = 1)
        {
            // Changes the environment only when prefsFile is given. Otherwise any PLAYERPREFS_FILE
            // already set stays in force.
            if (prefsFile != null) System.Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
            Random.InitState(seed);
            foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode))) CF2Input.Release(key);
            foreach (string axis in axes) CF2Input.SetAxis(axis, 0);
            // Releases every key and zeroes every axis, then ends the input frame, so no input
            // from an earlier session reaches the new scene.
            CF2Input.EndFrame();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Engine.quit = false;
            // Builds the menu for index 0 and the game for any other index.
            Engine.sceneBuilder = i => { if (i == 0) MenuScene.Build(); else GameScene.Build(); };
            Engine.LoadScene(0);
            // Runs one frame at once, so the first command meets a scene that has already had a
            // frame.
            Frame();
        }

        public bool Quit { get { return Engine.quit; } }

        /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
        public string Run(string commands)
        {
            TextWriter console = System.Console.Out;
            StringWriter output = new StringWriter();
            System.Console.SetOut(output);
            try { foreach (string line in commands.Split('\n')) if (!Quit) Command(line); }
            finally { System.Console.SetOut(console); }
            return output.ToString();
        }

        public void Command(string line)
        {
            string[] w = line.Trim().Split(' ');
            // Takes everything after the first word as the argument, so "click Play" gives w[0]
            // "click" and arg "Play".
            string arg = line.Trim().Substring(w[0].Length).Trim();
            switch (w[0])
            {
                case "": break;
                case "wait": Wait(Number(arg)); break;
                case "click": Click(arg); break;
                // Runs a frame after press, so the press is seen before input ends. Hold and
                // release only change input and wait for the next frame.
                case "press": CF2Input.Press(Key(arg)); Frame(); break;
                case "hold": CF2Input.Hold(Key(arg)); break;
                case "release": CF2Input.Release(Key(arg)); break;
                // Joins the words between the command and the last word into the axis name, and
                // reads the last word as its value. For example, "axis Mouse X 0.5" sets "Mouse X"
                // to 0.5.
                case "axis": CF2Input.SetAxis(string.Join(" ", w, 1, w.Length - 2), Number(w[w.Length - 1])); break;
                case "drag": Drag(string.Join(" ", w, 1, w.Length - 2), Number(w[w.Length - 1])); break;
                case "screen": System.Console.Write(Screen()); break;
                case "quit": Engine.quit = true; break;
                default: System.Console.WriteLine("unknown command: " + line); break;
            }
        }

        /// <summary>
        /// Parses with the invariant culture, so "0.5" reads the same on every locale.
        /// </summary>
        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        /// <summary>
        /// Matches key names ignoring case, so "space" gives KeyCode.Space.
        /// </summary>
        static KeyCode Key(string name) { return (KeyCode)System.Enum.Parse(typeof(KeyCode), name, true); }

        public void Wait(float seconds)
        {
            // Runs round(seconds / frameTime) frames and stops early on quit. With a frame time of
            // 0.02, wait 1 runs 50 frames.
            for (int i = 0; i < Mathf.RoundToInt(seconds / Time.frameTime) && !Quit; i++) Frame();
        }

        void Frame()
        {
            Engine.Frame();
            CF2Input.EndFrame();
        }

        /// <summary>Presses the named button as a player would: only a shown, interactable one.</summary>
        void Click(string name)
        {
            // Stops at the first interactable match, in the order of Engine.Roots and then their
            // children.
            foreach (Button b in Shown<Button>(name))
                if (b.interactable) { b.onClick.Invoke(); return; }
            System.Console.WriteLine("no button to click: " + name);
        }

        void Drag(string name, float value)
        {
            foreach (Scrollbar s in Shown<Scrollbar>(name))
                if (s.interactable) { s.value = Mathf.Clamp01(value); s.onValueChanged.Invoke(s.value); return; }
            foreach (Slider s in Shown<Slider>(name))
                if (s.interactable) { s.value = value; s.onValueChanged.Invoke(value); return; }
            System.Console.WriteLine("nothing to drag: " + name);
        }

        static List<T> Shown<T>(string name) where T : Behaviour
        {
            List<T> found = new List<T>();
            foreach (GameObject root in Engine.Roots)
                foreach (T c in root.GetComponentsInChildren<T>())
                    if (c.name == name && c.enabled) found.Add(c);
            return found;
        }

        /// <summary>Each active object, indented under its parent, with its position (outside the
        /// Canvas) and what a player sees of its components.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            // Sets ui only for the tree under the root named Canvas, so UI objects are printed
            // without positions.
            foreach (GameObject root in Engine.Roots) Show(root.transform, 0, root.name == "Canvas", sb);
            return sb.ToString();
        }

        /// <summary>Empty points and bare colliders are not seen; what was spawned is.</summary>
        static bool Visible(Transform t)
        {
            // Always shows objects whose names end in "(Clone)".
            if (t.name.EndsWith("(Clone)")) return true;
            foreach (Component c in t.gameObject.components)
                if (!(c is Transform || c is Collider || c is Rigidbody)) return true;
            // Also shows an object if it has an active child that is visible itself.
            foreach (Transform child in t.children) if (child.gameObject.activeSelf && Visible(child)) return true;
            return false;
        }

        static void Show(Transform t, int depth, bool ui, StringBuilder sb)
        {
            // Skips an inactive or invisible object together with its whole subtree.
            if (!t.gameObject.activeSelf || !Visible(t)) return;
            sb.Append(' ', depth * 2).Append(t.name);
            if (!ui) sb.Append(' ').Append(t.position);
            foreach (Component c in t.gameObject.components)
            {
                // Escapes newlines so each object stays on one output line.
                if (c is Text text) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                else if (c is Image image && image.fillAmount < 1) sb.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is Slider slider) sb.Append(" value ").Append(slider.value.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is Scrollbar bar) sb.Append(" value ").Append(bar.value.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is Button button) sb.Append(button.interactable ? " [button]" : " [button, locked]");
                else if (c is Animator anim) sb.Append(" state ").Append(anim.currentState);
                else if (c is Renderer r && r.material.mainTexture != null) sb.Append(" skin ").Append(r.material.mainTexture.name);
                else if (c is AudioSource audio && audio.enabled && audio.clip != null && audio.loop && AudioListener.volume > 0) sb.Append(" playing ").Append(audio.clip.name);
                // Stands apart from the chain above, so a disabled behaviour also gets its type
                // name and "off", even if its state was printed.
                if (c is Behaviour b && !b.enabled) sb.Append(' ').Append(c.GetType().Name).Append(" off");
            }
            sb.Append('\n');
            foreach (Transform child in t.children) Show(child, depth + 1, ui, sb);
        }
    }
}
