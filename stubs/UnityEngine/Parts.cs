// Stand-in for the Unity engine (it can't be had here): the animator, the plain holders of rendering and UI,
// and the attributes. There is no renderer: holders only keep their values, and gizmos draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Plays the clips that the host gives it, keyed by trigger name, and calls their events by name.</summary>
    public class Animator : Component
    {
        class Clip { public float length; public (float time, string method)[] events; }

        readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        Clip playing;
        float clipTime;
        int fired;

        /// <summary>The host's call: a clip that SetTrigger(trigger) starts, its length and its events (time, method name).</summary>
        public void AddClip(string trigger, float length, params (float time, string method)[] events) =>
            clips[trigger] = new Clip { length = length, events = events };

        /// <summary>A trigger with a clip starts it, in place of the one playing.</summary>
        public void SetTrigger(string name)
        {
            if (!clips.TryGetValue(name, out var clip)) return;
            playing = clip;
            clipTime = 0;
            fired = 0;
        }

        /// <summary>No state of this stand-in reads the parameters.</summary>
        public void SetBool(string name, bool value) { }

        /// <summary>The idle state has length 0.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { length = playing?.length ?? 0 };

        internal void Advance()
        {
            var clip = playing;
            if (clip == null) return;
            clipTime += Time.deltaTime;
            while (playing == clip && fired < clip.events.Length && clip.events[fired].time <= clipTime + 1e-4f)
                Host.Send(gameObject, clip.events[fired++].method);
            if (playing == clip && clipTime >= clip.length - 1e-4f) playing = null;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
        public bool flipX;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem { }
}

namespace UnityEngine.Rendering.Universal
{
    public class PixelPerfectCamera : Component
    {
        public int refResolutionX, refResolutionY, assetsPPU, pixelRatio = 1;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }

    public class TMP_Dropdown : UnityEngine.Component
    {
        public int value;
    }
}
