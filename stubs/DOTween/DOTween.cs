// Stand-in for DOTween (DG.Tweening): tweens that move, scale and shake transforms over scaled game
// time, and sequences that run them one after another.
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public static class DOTween
    {
        // Tweens run by the engine loop; tweens appended to a sequence are run by that sequence.
        static List<Tween> live = new List<Tween>();

        static DOTween()
        {
            EngineLoop.frameEnd += Update;
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // No tween can be paused here, so every live tween is playing and alsoCheckIfIsPlaying changes nothing.
        public static bool IsTweening(object target, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in live)
            {
                if (!t.killed && t.Targets(target)) return true;
            }
            return false;
        }

        // Kills every tween without completing it.
        public static void Clear()
        {
            foreach (Tween t in live) t.killed = true;
            live = new List<Tween>();
        }

        internal static void Add(Tween t)
        {
            live.Add(t);
        }

        internal static void Remove(Tween t)
        {
            live.Remove(t);
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in live.ToArray())
            {
                // As DOTween's safe mode does, a tween whose target was destroyed (a scene left) is dropped.
                if (t.TargetGone()) t.killed = true;
                if (!t.killed) t.Advance(dt);
            }
            live.RemoveAll(t => t.killed || t.completed);
        }
    }

    public abstract class Tween
    {
        internal bool killed, completed;
        internal TweenCallback onComplete;

        protected Tween(bool autoplay)
        {
            if (autoplay) DOTween.Add(this);
        }

        // Advances the tween by dt seconds; returns the time left over once it completes, or -1 while it runs.
        internal abstract float Advance(float dt);

        internal abstract bool Targets(object target);

        internal virtual bool TargetGone()
        {
            return false;
        }

        protected void Complete()
        {
            completed = true;
            if (onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween
    {
        readonly object target;
        readonly float duration;
        readonly Func<Action<float>> begin; // captures the start value and returns the setter for progress 0..1
        Action<float> apply;
        float elapsed;

        internal Tweener(object target, float duration, Func<Action<float>> begin) : base(true)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override float Advance(float dt)
        {
            if (apply == null) apply = begin();
            elapsed += dt;
            float p = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(p);
            if (p < 1) return -1;
            Complete();
            return Math.Max(0, elapsed - duration);
        }

        internal override bool Targets(object target)
        {
            return !completed && ReferenceEquals(this.target, target);
        }

        internal override bool TargetGone()
        {
            return target is UnityEngine.Object o && !o;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>(); // null entries stand for callbacks
        readonly List<TweenCallback> callbacks = new List<TweenCallback>();
        int index;

        internal Sequence() : base(true)
        {
        }

        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            items.Add(t);
            callbacks.Add(null);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(null);
            callbacks.Add(callback);
            return this;
        }

        internal override float Advance(float dt)
        {
            while (index < items.Count)
            {
                if (items[index] == null)
                {
                    callbacks[index]();
                }
                else
                {
                    dt = items[index].Advance(dt);
                    if (dt < 0) return -1;
                }
                if (killed) return -1;
                index++;
            }
            Complete();
            return dt;
        }

        internal override bool TargetGone()
        {
            return items.Exists(t => t != null && t.TargetGone());
        }

        // The items still to run (or running) count as tweening their targets.
        internal override bool Targets(object target)
        {
            for (int i = index; i < items.Count; i++)
            {
                if (items[i] != null && items[i].Targets(target)) return true;
            }
            return false;
        }
    }

    public static class TweenExtensions
    {
        // Tweens play as soon as they are made, so Play only hands the tween back.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 from = t.localScale;
                return p => t.localScale = Vector3.Lerp(from, endValue, p);
            });
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Move(t, endValue, duration, snapping, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z));
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Move(t, endValue, duration, snapping, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Move(t, endValue, duration, snapping, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z));
        }

        // Moves one coordinate from where it is when the tween starts to endValue.
        static Tweener Move(Transform t, float endValue, float duration, bool snapping, Func<float> get, Action<float> set)
        {
            return new Tweener(t, duration, () =>
            {
                float from = get();
                return p => set(Snap(from + (endValue - from) * p, snapping));
            });
        }

        // Jumps to a new random offset within strength vibrato times a second (shrinking towards the end
        // if fadeOut) and ends at the start position. Offsets are uniformly random on each axis, so
        // randomness (the direction change limit) is not used.
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 start = t.position;
                int shake = -1;
                return p =>
                {
                    if (p >= 1)
                    {
                        t.position = start;
                        return;
                    }
                    int n = (int)(p * duration * vibrato);
                    if (n == shake) return;
                    shake = n;
                    float k = fadeOut ? 1 - p : 1;
                    Vector3 offset = new Vector3(
                        Random.Range(-strength.x, strength.x) * k,
                        Random.Range(-strength.y, strength.y) * k,
                        Random.Range(-strength.z, strength.z) * k);
                    Vector3 pos = start + offset;
                    t.position = new Vector3(Snap(pos.x, snapping), Snap(pos.y, snapping), Snap(pos.z, snapping));
                };
            });
        }

        static float Snap(float v, bool snapping)
        {
            return snapping ? MathF.Round(v) : v;
        }
    }
}
