// Stand-in for the Unity engine: audio and vibration are devices; a clip that starts prints a line.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Console.WriteLine("sound: " + (clip == null ? "none" : clip.name) + " at " + position);
        }

        public void Play()
        {
            Console.WriteLine("sound: " + (clip == null ? "none" : clip.name) + (loop ? " (loop)" : ""));
        }

        public void Play(ulong delay) { Play(); }

        public void Stop() { }
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
