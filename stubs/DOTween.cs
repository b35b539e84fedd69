// Stand-in for DOTween, whose package needs the Unity engine: the tweens, eases, loops, delays,
// callbacks and kills that Util and the project's own classes call. The host drives time with
// DOTween.ManualUpdate, once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic,
        InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo,
        InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack,
        InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public class Tween {
        internal object target;
        internal Action begin;
        internal Action<float> apply;
        float duration, delay, elapsed;
        int loops = 1;
        LoopType loopType;
        Ease ease = Ease.Unset;
        TweenCallback onComplete;
        bool started;

        internal Tween(object target, float duration, Action begin, Action<float> apply) {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.tweens.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        public void Kill(bool complete = false) {
            if (!DOTween.tweens.Remove(this)) return;
            if (complete) Finish();
        }

        internal void Update(float deltaTime) {
            delay -= deltaTime;
            if (delay > 0) return;
            elapsed -= delay;
            delay = 0;
            if (loops >= 0 && elapsed >= duration * loops) Kill(true);
            else Goto(elapsed);
        }

        void Finish() {
            Goto(loops < 0 ? duration : duration * loops);
            if (onComplete != null) onComplete();
        }

        void Goto(float time) {
            if (!started) begin();
            started = true;
            int loop = duration > 0 ? Math.Min((int)(time / duration), Math.Max(loops, 1) - 1) : 0;
            float t = duration > 0 ? Math.Min(1, time / duration - loop) : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            float eased = Evaluate(ease, t);
            apply(loopType == LoopType.Incremental ? loop + eased : eased);
        }

        // Each family's In curve; Out mirrors it and InOut joins the two halves.
        static float Evaluate(Ease ease, float t) {
            if (ease == Ease.Linear) return t;
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            int family = ((int)ease - 2) / 3, kind = ((int)ease - 2) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1 - In(family, 1 - t);
            return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }

        static float In(int family, double t) {
            switch (family) {
                case 0: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case 6: return (float)(1 - Math.Sqrt(1 - t * t));
                case 7: return t <= 0 || t >= 1 ? (float)t : (float)(-Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * 2 * Math.PI / 3));
                case 8: return (float)(2.70158 * t * t * t - 1.70158 * t * t);
                case 9: return 1 - BounceOut(1 - t);
                default: return (float)Math.Pow(t, family + 1);
            }
        }

        static float BounceOut(double t) {
            if (t < 1 / 2.75) return (float)(7.5625 * t * t);
            if (t < 2 / 2.75) return (float)(7.5625 * (t -= 1.5 / 2.75) * t + 0.75);
            if (t < 2.5 / 2.75) return (float)(7.5625 * (t -= 2.25 / 2.75) * t + 0.9375);
            return (float)(7.5625 * (t -= 2.625 / 2.75) * t + 0.984375);
        }
    }

    public class Tweener : Tween {
        internal Tweener(object target, float duration, Action begin, Action<float> apply)
            : base(target, duration, begin, apply) {
        }
    }

    public static class DOTween {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
            float start = 0;
            return new Tweener(null, duration, () => start = getter(), t => setter(start + (endValue - start) * t));
        }

        // The host's frame tick: every running tween moves on by deltaTime.
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime) {
            // Every tween is moved here and unscaledDeltaTime is ignored, while DOTween's
            // ManualUpdate moves only tweens whose update type is Manual.
            foreach (Tween tween in tweens.ToArray()) {
                if (tweens.Contains(tween)) tween.Update(deltaTime);
            }
        }
    }

    public static class ShortcutExtensions {
        /// <summary>
        /// snapping is ignored here, while in DOTween it rounds the moved values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
            return Vector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration) {
            Vector3 end = target.localScale;
            end.y = endValue;
            return target.DOScale(end, duration);
        }

        // Fast turns each angle the short way; LocalAxisAdd adds the angles about the local axes.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) {
            Quaternion from = Quaternion.identity;
            Vector3 start = Vector3.zero, delta = endValue;
            return new Tweener(target, duration, () => {
                from = target.localRotation;
                start = target.localEulerAngles;
                // FastBeyond360 and WorldAxisAdd take the short way per angle here, like Fast. In
                // DOTween, FastBeyond360 can turn past 360 degrees and WorldAxisAdd adds the
                // angles about the world axes.
                if (mode == RotateMode.LocalAxisAdd) return;
                delta = new Vector3(Shortest(endValue.x - start.x), Shortest(endValue.y - start.y), Shortest(endValue.z - start.z));
            }, t => {
                if (mode == RotateMode.LocalAxisAdd) target.localRotation = from * Quaternion.Euler(delta * t);
                else target.localEulerAngles = start + delta * t;
            });
        }

        static float Shortest(float angle) {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle <= -180 ? angle + 360 : angle;
        }

        // A linear path from where the object is through the points, at an even speed.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10) {
            // pathType, pathMode and resolution are ignored, so CatmullRom still gives straight
            // segments here, where DOTween curves through the points.
            Vector3[] points = new Vector3[path.Length + 1];
            path.CopyTo(points, 1);
            float length = 0;
            return new Tweener(target, duration, () => {
                points[0] = target.localPosition;
                for (int i = 1; i < points.Length; i++) length += (points[i] - points[i - 1]).magnitude;
            }, t => {
                float left = length * t;
                for (int i = 1; i < points.Length; i++) {
                    float segment = (points[i] - points[i - 1]).magnitude;
                    if (left <= segment || i == points.Length - 1) {
                        target.localPosition = Vector3.LerpUnclamped(points[i - 1], points[i], segment > 0 ? left / segment : 1);
                        return;
                    }
                    left -= segment;
                }
            });
        }

        /// <summary>
        /// vibrato, randomness and snapping are ignored here, as they are for DOShakeRotation: each
        /// frame takes a fresh random offset, where DOTween makes a vibrato count of shakes whose
        /// directions vary by randomness.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) {
            return Shake(target, duration, strength, fadeOut, () => target.localPosition, v => target.localPosition = v);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) {
            return Shake(target, duration, strength, fadeOut, () => target.localEulerAngles, v => target.localEulerAngles = v);
        }

        // Random offsets within strength, smaller as the shake ends when fadeOut is set; the end is the start.
        static Tweener Shake(Transform target, float duration, Vector3 strength, bool fadeOut, Func<Vector3> get, Action<Vector3> set) {
            Vector3 start = Vector3.zero;
            Tweener tweener = new Tweener(target, duration, () => start = get(), t => {
                Vector3 s = t >= 1 ? Vector3.zero : strength * (fadeOut ? 1 - t : 1);
                set(start + new Vector3(UnityEngine.Random.Range(-s.x, s.x), UnityEngine.Random.Range(-s.y, s.y), UnityEngine.Random.Range(-s.z, s.z)));
            });
            tweener.SetEase(Ease.Linear);
            return tweener;
        }

        // complete: each tween goes to its end value and runs its OnComplete.
        public static int DOKill(this Component target, bool complete = false) {
            Tween[] killed = DOTween.tweens.FindAll(tween => tween.target == target).ToArray();
            foreach (Tween tween in killed) tween.Kill(complete);
            return killed.Length;
        }

        static Tweener Vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue) {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = get(), t => set(Vector3.LerpUnclamped(start, endValue, t)));
        }
    }
}
