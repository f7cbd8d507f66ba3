// Stand-in for DOTween (DG.Tweening): tweens of a transform's scale and rotation, their
// settings and callbacks, and the DOTweenAnimation component. Tweens advance with the engine
// stand-in's frames, driven by a hidden component that the first tween creates.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal bool autoKill = true, started, playing = true, backwards, killed;
        internal Action<float> apply;
        internal Action capture;
        internal TweenCallback onStart, onUpdate, onComplete;

        public void Play() { playing = true; TweenRunner.Add(this); }

        internal void Advance(float dt)
        {
            if (!playing || killed) return;
            if (!target) { killed = true; return; }
            if (!started) { started = true; capture?.Invoke(); onStart?.Invoke(); }
            elapsed = Mathf.Clamp(elapsed + (backwards ? -dt : dt), 0, duration);
            float t = duration <= 0 ? 1 : elapsed / duration;
            apply(loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1 - t : t);
            onUpdate?.Invoke();
            bool end = backwards ? elapsed <= 0 : elapsed >= duration;
            if (!end) return;
            if (!backwards && ++loopsDone < loops) { elapsed = 0; return; }
            playing = false;
            onComplete?.Invoke();
            if (autoKill) killed = true;
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t;
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localScale, v => target.localScale = v, Vector3.Lerp, endValue);
        internal static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localPosition, v => target.localPosition = v, Vector3.Lerp, endValue);
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.rotation, v => target.rotation = v, Quaternion.Slerp, Quaternion.Euler(endValue));
        static Tweener To<T>(Transform target, float duration, Func<T> get, Action<T> set, Func<T, T, float, T> between, T endValue)
        {
            T from = get();
            var t = new Tweener { target = target, duration = duration };
            t.capture = () => from = get();
            t.apply = k => set(between(from, endValue, k));
            TweenRunner.Add(t);
            return t;
        }
        public static int DOKill(this Transform target)
        {
            int n = 0;
            foreach (var t in TweenRunner.tweens.Where(t => t.target == target && !t.killed)) { t.killed = true; n++; }
            return n;
        }
    }

    // The hidden component that advances the tweens each frame.
    public class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        internal static readonly List<Tween> tweens = new List<Tween>();
        internal static void Add(Tween t)
        {
            if (!instance) { tweens.Clear(); instance = new GameObject("[DOTween]").AddComponent<TweenRunner>(); }
            if (!tweens.Contains(t)) tweens.Add(t);
        }
        void Update()
        {
            foreach (var t in tweens.ToList()) t.Advance(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }

    // Moves (LocalMove) or scales (Scale) its transform to endValueV3 over duration; the tween
    // is made on Awake, plays at once when autoPlay is set, and can be played either way.
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType { LocalMove, Scale }
        public AnimationType animationType;
        public Vector3 endValueV3;
        public float duration = 1;
        public bool autoPlay = true;
        public Tween tween;

        void Awake()
        {
            tween = animationType == AnimationType.Scale ? transform.DOScale(endValueV3, duration) : transform.DOLocalMove(endValueV3, duration);
            tween.autoKill = false;
            tween.playing = autoPlay;
        }
        public void DOPlayForward() { tween.backwards = false; tween.Play(); }
        public void DOPlayBackwards() { if (!tween.started) return; tween.backwards = true; tween.Play(); }
        public void DOPause() { tween.playing = false; }
    }
}
