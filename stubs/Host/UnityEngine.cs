// Stand-in for the Unity engine, which does not run on these machines: only the members that the
// plug-in and its start call, doing plainly what the engine does.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static int _lastId;
        private readonly int _id = ++_lastId;

        public int GetInstanceID() => _id;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        // Looks on this component's own object first, then up its parents.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject._components.OfType<T>().FirstOrDefault();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Transform : Component
    {
        public Transform parent { get; set; }
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();

        public GameObject() => transform = AddComponent<Transform>();

        public Transform transform { get; }

        // The engine sends a new component Awake, private or not; this is how the loader starts
        // a plug-in.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            _components.Add(component);
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);
            return component;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { length = (float)lengthSamples / frequency };
    }

    // Stands in for the sound device too: each clip it starts is kept in played, so that a caller
    // can see what played. Patched methods are not inlined, so that the runtime cannot skip the patch.
    // As in the engine, the one-argument one-shot call forwards to the volume overload.
    public class AudioSource : Component
    {
        public readonly List<AudioClip> played = new List<AudioClip>();

        public AudioClip clip { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Play() => played.Add(clip);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Play(ulong delay) => played.Add(clip);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    // The game clock; the host sets it.
    public static class Time
    {
        public static float time { get; set; }
    }
}
