// Stand-in for Unity's UI, audio, animation, events and TextMeshPro (not Unity's code), and the screen that the host prints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's UI, audio, animation, event and TextMeshPro types with bare fields. It also
    /// adds a Screen whose Print writes an indented line for each active object showing texts,
    /// toggles, sliders, fills, sprites, playing sounds or running clips, with childless children
    /// folded into their parent's line.
    /// </summary>
    public class CanvasGroup : Component { public float alpha = 1f; }

    /// <summary>Art is a blank placeholder: a sprite is its name.</summary>
    public class Sprite : Object { public Sprite(string name) => this.name = name; }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        float playedAt = float.NaN;
        public bool isPlaying => clip != null && Time.time - playedAt < clip.length;
        public void Play() => playedAt = Time.time;
        public void Stop() => playedAt = float.NaN;
    }

    /// <summary>A named clip of a set length; sample sets what it animates (0 to 1), and its end may call a method of the object.</summary>
    public class AnimationClip : Object
    {
        public float length;
        public Action<float> sample;
        public string endEvent;
        public AnimationClip(string name, float length, string endEvent = null, Action<float> sample = null)
        {
            this.name = name; this.length = length; this.endEvent = endEvent; this.sample = sample;
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically;
        readonly List<AnimationClip> clips = new List<AnimationClip>();
        public AnimationClip playing { get; private set; }
        float time;

        public bool isPlaying => playing != null;
        public void AddClip(AnimationClip added) { clips.Add(added); clip ??= added; }
        public bool Play() => Play(clip.name);
        /// <summary>
        /// An unknown clip name throws here, unlike Unity, which returns false.
        /// </summary>
        public bool Play(string clipName)
        {
            playing = clips.First(c => c.name == clipName);
            time = 0f;
            playing.sample?.Invoke(0f);
            return true;
        }

        void OnEnable() { if (playAutomatically && clip != null) Play(); }

        internal void Tick()
        {
            if (playing == null) return;
            time += Time.deltaTime;
            var current = playing;
            current.sample?.Invoke(Math.Min(1f, time / current.length));
            if (time < current.length) return;
            playing = null;
            if (current.endEvent != null)
                foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(b, current.endEvent);
        }
    }

    /// <summary>What a player would see: the texts, toggles, sliders, fills, images, sounds and clips of the active objects.</summary>
    public static class Screen
    {
        public static string Print()
        {
            var text = new StringBuilder();
            foreach (var root in Engine.Roots().ToArray()) Print(root, 0, text);
            return text.ToString();
        }

        static void Print(GameObject go, int depth, StringBuilder text)
        {
            if (!go.activeSelf) return;
            var children = go.transform.children.Select(t => t.gameObject).Where(c => c.activeSelf).ToArray();
            var leaves = children.Where(c => c.transform.childCount == 0).ToArray();
            var parts = new[] { string.Join(" ", Parts(go)) }
                .Concat(leaves.Select(l => string.Join(" ", Parts(l))).Zip(leaves, (p, l) => p.Length > 0 ? l.name + ": " + p : p))
                .Where(p => p.Length > 0).ToArray();
            if (parts.Length > 0) text.Append(' ', depth * 2).Append(go.name).Append(": ").AppendJoin(" | ", parts).AppendLine();
            foreach (var child in children.Except(leaves)) Print(child, depth + 1, text);
        }

        static IEnumerable<string> Parts(GameObject go)
        {
            foreach (var c in go.components)
            {
                switch (c)
                {
                    case TMPro.TMP_Text t when t.enabled && !string.IsNullOrEmpty(t.text): yield return "\"" + t.text.Replace("\n", " / ") + "\""; break;
                    case Toggle t: yield return t.isOn ? "[x]" : "[ ]"; break;
                    case Slider s: yield return $"<{s.value:0.00}>"; break;
                    case Image i when i.enabled && i.sprite != null && i.fillAmount > 0.005f:
                        yield return "[" + i.sprite.name + (i.fillAmount < 0.995f ? $" {i.fillAmount:0.00}]" : "]"); break;
                    case AudioSource a when a.isPlaying && !a.mute && a.volume > 0f: yield return "♪ " + a.clip.name; break;
                    case Animation a when a.isPlaying: yield return "(" + a.playing.name + ")"; break;
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Toggle : Behaviour
    {
        bool on;
        ToggleGroup toggleGroup;
        /// <summary>Turning one toggle of a group on turns the others off.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                on = value;
                // Unity also raises the toggle's onValueChanged here, but this stub has no such
                // event.
                if (value && toggleGroup != null) foreach (var t in toggleGroup.toggles) if (t != this) t.on = false;
            }
        }
        /// <summary>
        /// A null group throws here and the old group keeps the toggle, unlike Unity, which accepts
        /// null and moves the toggle between groups.
        /// </summary>
        public ToggleGroup group { get => toggleGroup; set { toggleGroup = value; value.toggles.Add(this); } }
    }

    public class ToggleGroup : Component { internal readonly List<Toggle> toggles = new List<Toggle>(); }
    public class Slider : Behaviour { public float value; }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> calls = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) => calls.Add(call);
        public void Invoke(T arg) { foreach (var call in calls.ToArray()) call(arg); }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour { public string text; }
}
