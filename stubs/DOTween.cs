// Stand-in for the DOTween tween library (DG.Tweening): a small working replacement with only the members
// the game calls. Tweens are driven by the engine stand-in's frames through a hidden MonoBehaviour; each
// takes its start value on its first frame and moves to the end over its duration, eased.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack, InBack, InOutSine }

    public enum LoopType { Yoyo }

    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.Linear;
        internal TweenCallback onComplete;
        internal bool autoKill = true, playing = true, completed;

        public bool IsPlaying() { return playing; }

        public void Restart()
        {
            Rewind();
            playing = true;
            DOTween.Add(this);
        }

        internal virtual void Rewind()
        {
            elapsed = 0;
            completed = false;
        }

        /// <summary>Puts the tween at that time from its start.</summary>
        internal abstract void Goto(float time);

        internal void Complete()
        {
            completed = true;
            playing = false;
            if (onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween
    {
        private readonly Action start;
        private readonly Action<float> apply;
        private bool started;

        internal Tweener(float duration, Action start, Action<float> apply)
        {
            this.duration = duration;
            this.start = start;
            this.apply = apply;
        }

        internal override void Rewind()
        {
            base.Rewind();
            started = false;
        }

        internal override void Goto(float time)
        {
            if (!started)
            {
                started = true;
                start();
            }
            elapsed = time;
            // Only a negative loop count repeats in this stub. A positive count above 1 still
            // completes after one cycle, whereas DOTween plays that many cycles.
            if (loops < 0)
            {
                int cycle = (int)(time / duration);
                float t = time / duration - cycle;
                apply(Evaluate(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1 - t : t));
            }
            else if (time >= duration)
            {
                apply(1);
                Complete();
            }
            else
            {
                apply(Evaluate(time / duration));
            }
        }

        private float Evaluate(float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.OutBack:
                    return 1 + c3 * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2);
                case Ease.InBack:
                    return c3 * t * t * t - c1 * t * t;
                case Ease.InOutSine:
                    return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                default:
                    return t;
            }
        }
    }

    public class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> parts = new List<KeyValuePair<float, Tween>>();

        internal override void Rewind()
        {
            base.Rewind();
            parts.ForEach(p => p.Value.Rewind());
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence Append(Tween tween)
        {
            DOTween.Remove(tween);
            parts.Add(new KeyValuePair<float, Tween>(duration, tween));
            duration += tween.duration;
            return this;
        }

        internal override void Goto(float time)
        {
            elapsed = time;
            foreach (var part in parts)
            {
                if (time >= part.Key && !part.Value.completed) part.Value.Goto(Math.Min(time - part.Key, part.Value.duration));
            }
            if (time >= duration) Complete();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>Time scale is not modelled, so every tween already runs independently of it.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { return t; }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        private static DOTweenComponent runner;

        private static DOTweenComponent Runner
        {
            get
            {
                if (runner == null)
                {
                    var go = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    runner = go.AddComponent<DOTweenComponent>();
                }
                return runner;
            }
        }

        internal static void Add(Tween tween)
        {
            if (!Runner.tweens.Contains(tween)) Runner.tweens.Add(tween);
        }

        internal static void Remove(Tween tween) { Runner.tweens.Remove(tween); }

        internal static Tweener Play(float duration, Action start, Action<float> apply)
        {
            var tween = new Tweener(duration, start, apply);
            Add(tween);
            return tween;
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Play(duration, () => from = getter(), t => setter((int)Math.Round(from + (endValue - from) * t)));
        }
    }

    /// <summary>The hidden object that moves every playing tween one frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.playing) tween.Goto(tween.elapsed + Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.playing && t.autoKill);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Play(duration, () => from = target.color.a, t =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, from + (endValue - from) * t);
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Play(duration, () => from = target.alpha, t => target.alpha = from + (endValue - from) * t);
        }

        private static Tweener Move(Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Play(duration, () => from = get(), t => set(from + (endValue - from) * t));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Move(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Move(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Play(duration, () => from = target.anchoredPosition.y,
                t => target.anchoredPosition = new Vector2(target.anchoredPosition.x, from + (endValue - from) * t));
        }

        /// <summary>Random offsets up to strength around the start position, back at the start when done.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Play(duration, () => from = target.position, t =>
            {
                // This stub ignores vibrato and randomness and draws a fresh random offset on
                // every frame. DOTween uses vibrato to set how many shakes occur and randomness to
                // spread their directions.
                float size = t >= 1 ? 0 : fadeOut ? 1 - t : 1;
                var offset = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f), strength.z * UnityEngine.Random.Range(-1f, 1f)) * size;
                if (snapping) offset = new Vector3((float)Math.Round(offset.x), (float)Math.Round(offset.y), (float)Math.Round(offset.z));
                target.position = from + offset;
            });
        }
    }
}
