// Stand-in for the Unity engine: named placeholder sprites and clips, renderers, animators and sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
        public int sortingLayerID;
        public int sortingOrder;
    }

    public sealed class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool enabled = true;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
    }

    /// <summary>Reports what it would play on standard output.</summary>
    public sealed class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("music: play " + (clip == null ? "nothing" : clip.name));
        }

        public void Stop()
        {
            if (isPlaying)
            {
                isPlaying = false;
                Console.WriteLine("music: stop " + (clip == null ? "nothing" : clip.name));
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public static class Resources
    {
        /// <summary>Gives a placeholder asset named by its path.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            // Any path gives a new placeholder here, even where no asset exists, whereas Unity
            // returns null for a missing asset and gives back one object for repeated loads of a
            // path.
            return new T { name = path };
        }
    }
}
