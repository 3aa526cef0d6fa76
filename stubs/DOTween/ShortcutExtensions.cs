// Stand-in for DOTween, written for this project: the Transform shortcuts.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.localScale, p => t.localScale = Lerp(from, end, p));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.localPosition, p => t.localPosition = Lerp(from, end, p));
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration)
        {
            float from = 0f;
            return new Tweener(t, duration, () => from = t.localPosition.x, p =>
            {
                Vector3 v = t.localPosition;
                t.localPosition = new Vector3(Lerp(from, end, p), v.y, v.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
        {
            float from = 0f;
            return new Tweener(t, duration, () => from = t.localPosition.y, p =>
            {
                Vector3 v = t.localPosition;
                t.localPosition = new Vector3(v.x, Lerp(from, end, p), v.z);
            });
        }

        // Rotations are a plain lerp of the Euler angles.
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.localEulerAngles, p => t.localEulerAngles = Lerp(from, end, p));
        }

        /// <summary>
        /// DOTween's default RotateMode.Fast takes the shorter way, so 350 to 10 turns 20 degrees
        /// there but 340 degrees back in this stub.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 end, float duration)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.eulerAngles, p => t.eulerAngles = Lerp(from, end, p));
        }

        // At p = 1 the end value is given exactly.
        internal static float Lerp(float a, float b, float p) => p >= 1f ? b : a + (b - a) * p;

        static Vector3 Lerp(Vector3 a, Vector3 b, float p) =>
            new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
    }
}
