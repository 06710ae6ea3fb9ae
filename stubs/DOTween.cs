// Replacement of the DOTween tweening library (DG.Tweening), written from the game's calls: tweens really
// advance every frame, in scaled or unscaled time, run by a hidden object of this replacement's own.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutSine }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { FastBeyond360 }

    public class Tween
    {
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay, elapsed;
        int loops = 1, loopsDone;
        LoopType loopType;
        Ease ease;
        internal bool unscaled, done;
        Action onUpdate, onComplete;

        /// <summary>begin runs when the tween starts (after its delay) and gives the setter of its progress, 0 to 1.</summary>
        internal Tween(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            TweenRunner.Add(this);
        }

        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        /// <summary>-1 loops for ever.</summary>
        public Tween SetLoops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween OnUpdate(Action action) { onUpdate = action; return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }

        internal void Advance(float dt)
        {
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
            if (apply == null) apply = begin();
            elapsed += dt;
            while (true)
            {
                float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
                if (loopType == LoopType.Yoyo && loopsDone % 2 == 1) t = 1 - t;
                apply(ease == Ease.InOutSine ? -(float)(Math.Cos(Math.PI * t) - 1) / 2 : t);
                onUpdate?.Invoke();
                if (elapsed < duration) return;
                if (++loopsDone >= loops && loops >= 0) break;
                elapsed -= duration;
                if (duration <= 0) return;
            }
            done = true;
            onComplete?.Invoke();
        }
    }

    /// <summary>The hidden object that advances every tween once a frame.</summary>
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            runner.tweens.Add(t);
        }

        void Update()
        {
            foreach (var t in tweens.ToArray()) t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            tweens.RemoveAll(t => t.done);
        }
    }

    public static class DOTween
    {
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            new Tween(duration, () => { float from = getter(); return t => setter(from + (endValue - from) * t); });

        public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) =>
            new Tween(duration, () => { Vector3 from = getter(); return t => setter(from + (endValue - from) * t); });

        public static Tween To(Action<float> setter, float startValue, float endValue, float duration) =>
            new Tween(duration, () => t => setter(startValue + (endValue - startValue) * t));
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, Action callback, bool ignoreTimeScale = true)
        {
            var tween = new Tween(delay, () => t => { }).OnComplete(callback);
            tween.unscaled = ignoreTimeScale;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveY(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);

        /// <summary>FastBeyond360: the Euler angles run straight to the end value, past 360.</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.FastBeyond360) =>
            DOTween.To(() => target.eulerAngles, e => target.eulerAngles = e, endValue, duration);

        public static Tween DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            new Tween(duration, () => { Quaternion from = target.rotation; return t => target.rotation = Quaternion.LerpUnclamped(from, endValue, t); });

        public static Tween DOFade(this TextMeshProUGUI target, float endValue, float duration) =>
            DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
    }
}
