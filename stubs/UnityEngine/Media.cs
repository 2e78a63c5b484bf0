// Stand-in for the Unity engine: sound, textures, materials, renderers, GUI, gizmos, the UI
// widgets and the NavMeshAgent. Nothing is heard or drawn: what was played or drawn is kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public readonly float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        // Each sound played, as "object: clip", for the host to show.
        public static readonly List<string> played = new List<string>();

        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool mute;

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip) played.Add(name + ": " + clip.name);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        Material[] slots = new Material[0];

        // A copy at each get, as in Unity.
        public Material[] materials { get => (Material[])slots.Clone(); set => slots = (Material[])value.Clone(); }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class GUI
    {
        // The textures drawn in this frame's OnGUI.
        public static readonly List<(Rect rect, Texture texture)> drawn = new List<(Rect, Texture)>();

        public static void DrawTexture(Rect position, Texture image) { drawn.Add((position, image)); }
    }

    public static class Gizmos
    {
        // What this frame's OnDrawGizmos drew.
        public static readonly List<string> drawn = new List<string>();

        public static Color color;

        public static void DrawSphere(Vector3 center, float radius) { drawn.Add("sphere " + center + " " + radius); }
        public static void DrawWireSphere(Vector3 center, float radius) { drawn.Add("wire sphere " + center + " " + radius); }
        public static void DrawLine(Vector3 from, Vector3 to) { drawn.Add("line " + from + " " + to); }
    }

    public class RectTransform : Transform { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed;
    }
}
