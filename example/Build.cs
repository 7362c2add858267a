// Scene-building helpers for the example's two scenes: objects, UI and blank placeholder art.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Every helper below builds through Obj, so each new object gets its name, optional tag,
    /// parent and local position the same way. The scene builders reach these helpers through a
    /// static using.
    /// </summary>
    static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (tag != null) go.tag = tag;
            // SetParent with false keeps the local values, so the position set next is relative to
            // the parent. A null parent leaves the object at the root.
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static GameObject Panel(string name, Transform parent, bool active = false)
        {
            GameObject go = Obj(name, parent);
            // Panels start hidden unless asked otherwise, so the scene builders choose which panel
            // shows first.
            go.SetActive(active);
            return go;
        }

        public static Button Button(string name, Transform parent, UnityAction onClick, bool interactable = true)
        {
            GameObject go = Obj(name, parent);
            // The Image goes on before the Button, which gives the button a graphic. MenuScene
            // later reads that Image back with GetComponent<Image>.
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            b.interactable = interactable;
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            Text t = Obj(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            GameObject go = Obj(name, parent);
            go.SetActive(active);
            return go.AddComponent<Image>();
        }

        public static Slider Slider(string name, Transform parent)
        {
            return Obj(name, parent).AddComponent<Slider>();
        }

        public static AudioSource Audio(GameObject go, string music = null)
        {
            AudioSource a = go.AddComponent<AudioSource>();
            // Only a named music clip is set to loop, and Host.Show lists an audio source as
            // playing only when its clip loops.
            if (music != null) { a.clip = Clip(music); a.loop = true; }
            return a;
        }

        public static AudioClip Clip(string name) { return new AudioClip(name); }
        public static Sprite Sprite(string name) { return new Sprite { name = name }; }
        public static Texture2D Texture(string name) { return new Texture2D(1, 1) { name = name }; }

        /// <summary>
        /// Calls make once for each index from 0 to count-1, in order. For example, count 3 gives {
        /// make(0), make(1), make(2) }, and count 0 gives an empty array.
        /// </summary>
        public static T[] Many<T>(int count, System.Func<int, T> make)
        {
            T[] all = new T[count];
            for (int i = 0; i < count; i++) all[i] = make(i);
            return all;
        }
    }
}
