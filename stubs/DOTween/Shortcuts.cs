// Stand-in for DOTween's shortcut extensions (DG.Tweening): DO* on Transform, RectTransform, UI graphics,
// CanvasGroup, Material, Light, Camera, AudioSource and ScrollRect, and DOKill on a target.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener F(object o, Func<float> get, Action<float> set, float end, float d) => Tweener.Make(o, get, set, end, d, (a, b, f) => a + (b - a) * f);

        static Tweener V3(object o, Func<Vector3> get, Action<Vector3> set, Vector3 end, float d) => Tweener.Make(o, get, set, end, d, Vector3.LerpUnclamped);

        static Tweener V2(object o, Func<Vector2> get, Action<Vector2> set, Vector2 end, float d) => Tweener.Make(o, get, set, end, d, (a, b, f) => a + (b - a) * f);

        static Tweener C(object o, Func<Color> get, Action<Color> set, Color end, float d) => Tweener.Make(o, get, set, end, d, (a, b, f) => a + (b - a) * f);

        static Tweener Q(object o, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float d) => Tweener.Make(o, get, set, Quaternion.Euler(end), d, Quaternion.Slerp);

        // One axis (0 x, 1 y, 2 z) of a vector.
        static Tweener Axis(object o, Func<Vector3> get, Action<Vector3> set, int axis, float end, float d)
            => F(o, () => get()[axis], x => { Vector3 v = get(); v[axis] = x; set(v); }, end, d);

        static Tweener Alpha(object o, Func<Color> get, Action<Color> set, float end, float d)
            => F(o, () => get().a, a => { Color c = get(); c.a = a; set(c); }, end, d);

        // Adds its change since the last frame, so that several such tweens on one value add up.
        static Tweener By<T>(object o, Func<float, T> at, Func<T, T, T> minus, Action<T> add, float d)
            => Tweener.Make(o, d, () => { T done = at(0); return f => { T now = at(f); add(minus(now, done)); done = now; }; });

        static Tweener RotateBy(Transform t, bool local, Vector3 by, float d, RotateMode mode)
            => By(t, f => by * f, (a, b) => a - b, e =>
            {
                Quaternion r = local ? t.localRotation : t.rotation;
                r = mode == RotateMode.LocalAxisAdd ? r * Quaternion.Euler(e) : Quaternion.Euler(e) * r;
                if (local) t.localRotation = r; else t.rotation = r;
            }, d);

        // A waving offset that dies away (fadeOut) and is gone at the end; begin reads the start and gives the setter.
        static Tweener Shake(Transform t, float d, Vector3 strength, int vibrato, bool fadeOut, Func<Action<Vector3>> begin)
            => Tweener.Make(t, d, () =>
            {
                Action<Vector3> set = begin();
                return f =>
                {
                    float k = f >= 1 ? 0 : fadeOut ? 1 - f : 1, a = 2 * Mathf.PI * vibrato * f;
                    set(Vector3.Scale(strength, new Vector3(Mathf.Sin(a), Mathf.Sin(a * 1.3f + 2), Mathf.Sin(a * 0.7f + 4))) * k);
                };
            }).SetEase(Ease.Linear);

        /// <summary>
        /// This stub ignores snapping here and in every other shortcut that takes it, so values are
        /// never rounded to whole numbers as DOTween rounds them when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => V3(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.position, v => t.position = v, 0, endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.position, v => t.position = v, 1, endValue, duration);

        public static Tweener DOMoveZ(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.position, v => t.position = v, 2, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.localPosition, v => t.localPosition = v, 1, endValue, duration);

        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.localPosition, v => t.localPosition = v, 2, endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) => Axis(t, () => t.localScale, v => t.localScale = v, 1, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) => Q(t, () => t.rotation, q => t.rotation = q, endValue, duration);

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration) => Q(t, () => t.localRotation, q => t.localRotation = q, endValue, duration);

        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false)
            => By(t, f => byValue * f, (a, b) => a - b, v => t.position += v, duration);

        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false)
            => By(t, f => byValue * f, (a, b) => a - b, v => t.localPosition += v, duration);

        public static Tweener DOBlendableRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast) => RotateBy(t, false, byValue, duration, mode);

        public static Tweener DOBlendableLocalRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast) => RotateBy(t, true, byValue, duration, mode);

        /// <summary>
        /// This stub ignores randomness here and in DOShakeRotation: each axis follows a fixed sine
        /// wave, so the same call always shakes the same way, while DOTween picks random directions
        /// within randomness degrees.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Shake(t, duration, strength, vibrato, fadeOut, () => { Vector3 s = t.localPosition; return off => t.localPosition = s + off; });

        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => t.DOShakePosition(duration, Vector3.one * strength, vibrato, randomness, snapping, fadeOut);

        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => Shake(t, duration, strength, vibrato, fadeOut, () => { Quaternion s = t.localRotation; return off => t.localRotation = s * Quaternion.Euler(off); });

        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => t.DOShakeRotation(duration, Vector3.one * strength, vibrato, randomness, fadeOut);

        /// <summary>Moves to endValue while hopping numJumps times jumpPower high.</summary>
        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Tweener.Make(t, duration, () =>
            {
                Vector3 s = t.localPosition;
                // One Tweener moves along the straight line plus a hop of height jumpPower times
                // |sin|, whereas DOTween's DOLocalJump builds and returns a Sequence.
                return f => t.localPosition = Vector3.LerpUnclamped(s, endValue, f) + Vector3.up * jumpPower * Mathf.Abs(Mathf.Sin(Mathf.PI * numJumps * f));
            });

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) => V2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.anchoredPosition, v => t.anchoredPosition = v, 0, endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.anchoredPosition, v => t.anchoredPosition = v, 1, endValue, duration);

        public static Tweener DOFade(this Graphic g, float endValue, float duration) => Alpha(g, () => g.color, c => g.color = c, endValue, duration);

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) => C(g, () => g.color, c => g.color = c, endValue, duration);

        public static Tweener DOFillAmount(this Image i, float endValue, float duration) => F(i, () => i.fillAmount, x => i.fillAmount = x, endValue, duration);

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) => F(g, () => g.alpha, x => g.alpha = x, endValue, duration);

        public static Tweener DOFade(this Material m, float endValue, float duration) => Alpha(m, () => m.color, c => m.color = c, endValue, duration);

        public static Tweener DOColor(this Material m, Color endValue, float duration) => C(m, () => m.color, c => m.color = c, endValue, duration);

        public static Tweener DOColor(this Material m, Color endValue, string property, float duration) => C(m, () => m.GetColor(property), c => m.SetColor(property, c), endValue, duration);

        public static Tweener DOOffset(this Material m, Vector2 endValue, string property, float duration)
            => V2(m, () => m.GetTextureOffset(property), v => m.SetTextureOffset(property, v), endValue, duration);

        public static Tweener DOIntensity(this Light l, float endValue, float duration) => F(l, () => l.intensity, x => l.intensity = x, endValue, duration);

        public static Tweener DOColor(this Light l, Color endValue, float duration) => C(l, () => l.color, c => l.color = c, endValue, duration);

        public static Tweener DOFieldOfView(this Camera c, float endValue, float duration) => F(c, () => c.fieldOfView, x => c.fieldOfView = x, endValue, duration);

        public static Tweener DOFade(this AudioSource a, float endValue, float duration) => F(a, () => a.volume, x => a.volume = x, endValue, duration);

        public static Tweener DOVerticalNormalizedPos(this ScrollRect s, float endValue, float duration, bool snapping = false)
            => F(s, () => s.verticalNormalizedPosition, x => s.verticalNormalizedPosition = x, endValue, duration);

        /// <summary>Kills the tweens on this target (complete: sent to their end first, OnComplete fired).</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
