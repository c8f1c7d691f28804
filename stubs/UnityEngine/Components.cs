// Stand-in for the Unity engine: Animator, 2D colliders, Physics2D, AudioSource, AudioClip, Sprite (UnityEngine).
// The Animator keeps its parameters and plays nothing; colliders are data only (the host delivers trigger
// messages); a raycast hits nothing; an AudioSource records what it was asked to play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        [NonSerialized] readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        [NonSerialized] readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        [NonSerialized] readonly HashSet<string> _triggers = new HashSet<string>();
        public float speed = 1f;
        /// <summary>Host: the last state asked for with Play.</summary>
        [NonSerialized] public string lastPlayed;

        public void SetTrigger(string name) => _triggers.Add(name);
        public void ResetTrigger(string name) => _triggers.Remove(name);
        public bool GetBool(string name) => _bools.TryGetValue(name, out bool v) && v;
        public void SetBool(string name, bool value) => _bools[name] = value;
        public int GetInteger(string name) => _ints.TryGetValue(name, out int v) ? v : 0;
        public void SetInteger(string name, int value) => _ints[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetFloat(string name, float value) => _floats[name] = value;
        public void Play(string stateName) => lastPlayed = stateName;

        /// <summary>Host: a trigger set and not reset or consumed.</summary>
        public bool TriggerSet(string name) => _triggers.Contains(name);
        /// <summary>Host: true if the trigger is set, and clears it (as a transition taking it would).</summary>
        public bool ConsumeTrigger(string name) => _triggers.Remove(name);
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
    }
    public class BoxCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Collider2D collider => null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    /// <summary>No physics here: a raycast hits nothing.</summary>
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { _name = name; }
    }

    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { _name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>Host: every clip played (PlayOneShot, Play), in order.</summary>
        [NonSerialized] public readonly List<AudioClip> playedClips = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) => playedClips.Add(clip);
        public void Play() => playedClips.Add(clip);
    }
}
