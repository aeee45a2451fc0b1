// Stands in for the Unity engine's devices and host state: sound, lines, particles, animation,
// colliders, time, screen, input and log. The devices only record what they are asked, so that the
// example and the tests can read it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        float _volume = 1f;
        public bool mute;
        public List<AudioClip> played = new List<AudioClip>();

        /// <summary>Kept within 0 to 1, as Unity's is.</summary>
        public float volume { get => _volume; set => _volume = Mathf.Clamp(value, 0f, 1f); }

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Material : Object { }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        public Material material;
        public float startWidth, endWidth;
        public Vector3[] positions = new Vector3[0];

        public int positionCount { get => positions.Length; set => positions = new Vector3[value]; }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class ParticleSystem : Component
    {
        public int particleCount;

        public void Emit(int count) => particleCount += count;
    }

    public class Animation : Component
    {
        public string playing;

        public void CrossFade(string animation) => playing = animation;
    }

    public class Collider : Component { }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Screen
    {
        public static int width = 1080;
    }

    /// <summary>The mouse as the host sets it: held, released in this frame, and where.</summary>
    public static class Input
    {
        public static bool held, released;
        public static Vector3 mousePosition;

        public static bool GetMouseButton(int button) => held;

        public static bool GetMouseButtonUp(int button) => released;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}
