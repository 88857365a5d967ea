// Stands in for DOTween's shortcut extensions (ShortcutExtensions, ShortcutExtensions46): the DO* tweens on Transform, RectTransform and graphics.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.position, v => target.position = v, a => endValue, TweenManager.Lerp, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.position, v => target.position = v, a => new Vector3(endValue, a.y, a.z), TweenManager.Lerp, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.position, v => target.position = v, a => new Vector3(a.x, endValue, a.z), TweenManager.Lerp, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenManager.To(target, () => target.localScale, v => target.localScale = v, a => endValue, TweenManager.Lerp, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return TweenManager.To(target, () => target.localScale, v => target.localScale = v, a => new Vector3(endValue, a.y, a.z), TweenManager.Lerp, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return TweenManager.To(target, () => target.localScale, v => target.localScale = v, a => new Vector3(a.x, endValue, a.z), TweenManager.Lerp, duration);
        }

        // Fast takes the shortest way to the given angles; LocalAxisAdd turns the local angles by the given amount.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                return TweenManager.To(target, () => target.localEulerAngles, v => target.localEulerAngles = v, a => new Vector3(a.x + endValue.x, a.y + endValue.y, a.z + endValue.z), TweenManager.Lerp, duration);
            }
            return TweenManager.To(target, () => target.eulerAngles, v => target.eulerAngles = v, a => new Vector3(a.x + Turn(endValue.x - a.x), a.y + Turn(endValue.y - a.y), a.z + Turn(endValue.z - a.z)), TweenManager.Lerp, duration);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return TweenManager.To(target, () => target.localPosition, v => target.localPosition = v, a => a, (a, b, p) => a + punch * TweenManager.Punch(p, vibrato), duration);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return TweenManager.To(target, () => target.localEulerAngles, v => target.localEulerAngles = v, a => a, (a, b, p) => a + punch * TweenManager.Punch(p, vibrato), duration);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return TweenManager.To(target, () => target.localScale, v => target.localScale = v, a => a, (a, b, p) => a + punch * TweenManager.Punch(p, vibrato), duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return TweenManager.To(target, () => target.color, v => target.color = v, a => endValue, TweenManager.Lerp, duration);
        }

        // Kills the tweens of this target (not those that only carry it as id).
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete, false);
        }

        // An angle difference brought into -180..180.
        static float Turn(float d)
        {
            return (d % 360 + 540) % 360 - 180;
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, a => endValue, TweenManager.Lerp, duration);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return TweenManager.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, a => new Vector2(endValue, a.y), TweenManager.Lerp, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return TweenManager.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, a => new Vector2(a.x, endValue), TweenManager.Lerp, duration);
        }

        public static Tweener DOPunchAnchorPos(this RectTransform target, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return TweenManager.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, a => a, (a, b, p) => a + punch * TweenManager.Punch(p, vibrato), duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return TweenManager.To(target, () => target.sizeDelta, v => target.sizeDelta = v, a => endValue, TweenManager.Lerp, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return TweenManager.To(target, () => target.color, v => target.color = v, a => endValue, TweenManager.Lerp, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenManager.To(target, () => target.color, v => target.color = v, a => new Color(a.r, a.g, a.b, endValue), TweenManager.Lerp, duration);
        }
    }
}
