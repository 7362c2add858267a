// Stand-in for Unity's built-in components and assets (Animator, AudioSource, Camera, Light,
// renderers, materials, textures, sprites, clips, KeyCode): plain own code; sound and pictures
// are text.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>One layer of states: CrossFade enters a state at once, which plays for its length
    /// (1 s unless set in lengths) and then returns to the entry state, or to the state that a
    /// true bool of holdWhileTrue names.</summary>
    public class Animator : Behaviour
    {
        public string entryState = "Idle";
        public Dictionary<string, float> lengths = new Dictionary<string, float>();
        public Dictionary<string, string> holdWhileTrue = new Dictionary<string, string>();
        public bool applyRootMotion;
        [System.NonSerialized] string state;
        [System.NonSerialized] float stateTime;
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        internal string currentState { get { return state ?? entryState; } }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = currentState }; }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
            Physics.Swing(this);
        }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }

        internal override void Tick()
        {
            string held = null;
            foreach (KeyValuePair<string, string> h in holdWhileTrue) if (GetBool(h.Key)) held = h.Value;
            if (currentState == held) return;
            stateTime += Time.deltaTime;
            if (currentState == entryState ? held != null : stateTime >= (lengths.TryGetValue(currentState, out float l) ? l : 1f))
            {
                state = held ?? entryState;
                stateTime = 0;
            }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Play prints the clip's name, unless the source is off or the volume is 0.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public void Play()
        {
            if (clip != null && isActiveAndEnabled && AudioListener.volume > 0) System.Console.WriteLine("[sound] " + clip.name);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
    }

    public class Light : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [System.NonSerialized] Material own;
        /// <summary>The renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get { return own ?? (own = sharedMaterial == null ? new Material("Default") : new Material(sharedMaterial)); }
            set { own = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; mainTexture = source.mainTexture; color = source.color; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object { }

    public enum KeyCode
    {
        None, Escape, Space, Return,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0, Mouse1, Mouse2
    }
}
