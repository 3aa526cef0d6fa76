// Stand-in for DOTween, written for this project: DOTween, DOVirtual and the frame runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static List<Tween> running = new List<Tween>();
        static TweenRunner runner;

        public static Sequence Sequence() => new Sequence();

        // Tweens the colour's alpha only.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(null, duration, () => from = getter().a, p =>
            {
                Color c = getter();
                setter(new Color(c.r, c.g, c.b, ShortcutExtensions.Lerp(from, endValue, p)));
            });
        }

        // Every new tween runs on the kept "[DOTween]" object, made anew when the engine has destroyed it.
        internal static void Add(Tween tween)
        {
            if (!runner)
            {
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<TweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(go);
                running = new List<Tween>();
            }
            running.Add(tween);
        }

        internal static void Tick(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (tween.isNested) continue;
                tween.elapsed += deltaTime;
                try { tween.Goto(tween.elapsed); }
                catch (Exception e) { Debug.Log("Exception: " + e); tween.Kill(); }
            }
            running.RemoveAll(t => t.isNested || t.IsDone);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            // This stub ignores ignoreTimeScale and waits on scaled Time.deltaTime, unlike
            // DOTween, where the default true runs the delay on unscaled time.
            return new Tweener(null, 0f, null, null).SetDelay(delay).OnComplete(callback);
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Tick(Time.deltaTime); }
    }
}
