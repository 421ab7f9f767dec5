// Stand-in for the Unity engine's sound, effects and resources (UnityEngine). Nothing is heard or
// drawn: sources and effects only keep their state. Resources.Load reads the Resources folder
// copied beside the built game.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public bool mute;
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        /// <summary>The clips PlayOneShot has played, so a host can see them.</summary>
        public List<AudioClip> playedOneShots { get; } = new List<AudioClip>();

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => playedOneShots.Add(oneShot);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>A .json or .txt file as a TextAsset, a .prefab placeholder as an empty GameObject, else null.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".json")) return new TextAsset { name = path, text = File.ReadAllText(file + ".json") };
            if (File.Exists(file + ".txt")) return new TextAsset { name = path, text = File.ReadAllText(file + ".txt") };
            return File.Exists(file + ".prefab") ? new GameObject(path) : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
