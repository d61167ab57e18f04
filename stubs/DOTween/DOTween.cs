// Replacement for DOTween: tweens of numbers and transforms and sequences, advanced every frame by a hidden updater object.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens here run forward once with Linear or OutQuad easing, sequences play their parts
    /// strictly one after another, and only OnComplete, SetEase, SetId and Kill are available as
    /// controls; DOTween itself also offers loops, delays, many more eases and callbacks, and
    /// sequence inserts that overlap in time.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only two eases, while DOTween has many more; OutQuad is the default here, as
    /// it is in DOTween.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;   // a tween whose target was destroyed is killed
        internal object id;
        internal bool active = true;          // false once completed or killed

        // Advances by dt seconds; returns the time left over once the tween has finished,
        // or -1 while it runs (or when it was killed).
        internal abstract float Advance(float dt);

        protected float Finish(float left)
        {
            active = false;
            if (onComplete != null) onComplete();
            return left;
        }
    }

    public class Tweener : Tween
    {
        readonly float duration;
        readonly Func<Action<float>> startup;   // reads the start value, gives the setter for an eased fraction
        Action<float> apply;
        float elapsed;

        internal Tweener(float duration, Func<Action<float>> startup)
        {
            this.duration = duration;
            this.startup = startup;
        }

        internal override float Advance(float dt)
        {
            if (!active || (target is not null && target == null))
            {
                active = false;
                return -1f;
            }
            if (apply == null) apply = startup();
            elapsed += dt;
            if (elapsed < duration)
            {
                float t = elapsed / duration;
                apply(ease == Ease.Linear ? t : t * (2f - t));
                return -1f;
            }
            apply(1f);
            return Finish(elapsed - duration);
        }
    }

    // Runs its parts one after another.
    public sealed class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        int index;

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            parts.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tweener(interval, () => f => { }));
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return Append(new Tweener(0f, () => { callback(); return f => { }; }));
        }

        internal override float Advance(float dt)
        {
            for (; index < parts.Count; index++)
            {
                if (!active) return -1f;
                float left = parts[index].Advance(dt);
                if (left < 0f)
                {
                    if (!parts[index].active) active = false;   // a part was killed: so is the sequence
                    return -1f;
                }
                dt = left;
            }
            return Finish(dt);
        }
    }

    public static class TweenExtensions
    {
        // Stops the tween; with complete it first jumps to the end and completes. A null tween is left alone.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete) t.Advance(float.PositiveInfinity);
            t.active = false;
            DOTween.tweens.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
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
        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Shortcut(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return f => target.localPosition = from + (endValue - from) * f;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Shortcut(target, duration, () =>
            {
                float from = target.localPosition.y;
                return f =>
                {
                    Vector3 p = target.localPosition;
                    p.y = from + (endValue - from) * f;
                    target.localPosition = p;
                };
            });
        }

        // Turns each axis the short way round to the given local euler angles.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Shortcut(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                Vector3 change = new Vector3(Turn(from.x, endValue.x), Turn(from.y, endValue.y), Turn(from.z, endValue.z));
                return f => target.localEulerAngles = from + change * f;
            });
        }

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }

        static Tweener Shortcut(Transform target, float duration, Func<Action<float>> startup)
        {
            return DOTween.Add(new Tweener(duration, startup) { target = target });
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent updater;

        static DOTween()
        {
            EngineLoop.OnReset += () => { tweens.Clear(); updater = null; };
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(duration, () =>
            {
                float from = getter();
                return f => setter(from + (endValue - from) * f);
            }));
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(new TweenerCore<int, int, NoOptions>(duration, () =>
            {
                int from = getter();
                return f => setter((int)Math.Round(from + (endValue - from) * f));
            }));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // Kills every running tween whose target or id is the given object.
        public static void Kill(object targetOrId, bool complete = false)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId)) t.Kill(complete);
            }
        }

        // Registers a new tween; it starts on the updater's next frame.
        internal static T Add<T>(T t) where T : Tween
        {
            if (updater == null) updater = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                try
                {
                    if (t.active) t.Advance(dt);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogException(e);
                }
                if (!t.active) tweens.Remove(t);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// The type arguments are not used here. DOTween's TweenerCore also holds startValue, endValue,
    /// changeValue and plugOptions, and this stub has none of them.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(float duration, Func<Action<float>> startup) : base(duration, startup) { }
    }

    // The hidden updater: advances every running tween by the frame time.
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }

    public struct NoOptions { }
}
