// Stand-in for DOTween, written for this project: delegates, Ease and the tween classes.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum Ease { Linear, InQuad, InOutQuad }

    public abstract class Tween
    {
        internal float delay;
        internal Ease ease = Ease.Linear;
        internal int loops = 1;
        internal TweenCallback onComplete, onStepComplete;
        internal bool isNested;   // owned by a Sequence, no longer run on its own
        internal float elapsed;   // time run so far (delay included) when run on its own
        bool started, done;
        int loopsDone;

        // Frame times add up in floats: a time this close to an end counts as reaching it.
        const float Epsilon = 1e-4f;

        protected Tween() { DOTween.Add(this); }

        // Length of one loop, delay excluded.
        internal abstract float Duration { get; }
        internal virtual bool TargetAlive => true;
        internal int Loops => loops == 0 || (isNested && loops < 0) ? 1 : loops;
        internal float FullLength => delay + Duration * Math.Max(Loops, 1);
        internal bool IsDone => done;

        internal virtual void Begin() { }
        // Shows the state at 'time' within one loop; 'end' sets the loop's end exactly.
        internal abstract void Show(float time, bool end);
        internal virtual void NextLoop() { }
        internal virtual void Rewind() { done = false; loopsDone = 0; }
        internal void Kill() { done = true; }

        // Moves to time t (delay included); true once finished or stopped.
        internal bool Goto(float t)
        {
            if (done) return true;
            if (!TargetAlive) return done = true;
            if (t < delay - Epsilon) return false;
            if (!started) { started = true; Begin(); }
            float d = Duration, time = Math.Max(t - delay, 0f);
            while (true)
            {
                float loopStart = loopsDone * d;
                if (time < loopStart + d - Epsilon) { Show(time - loopStart, false); return false; }
                Show(d, true);
                loopsDone++;
                Fire(onStepComplete);
                if (Loops > 0 && loopsDone >= Loops) { done = true; Fire(onComplete); return true; }
                NextLoop();
                if (d <= Epsilon) return false;
            }
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { UnityEngine.Debug.Log("Exception: " + e); }
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override float Duration => duration;
        internal override bool TargetAlive => ReferenceEquals(target, null) || target;
        internal override void Begin() { begin?.Invoke(); }

        internal override void Show(float time, bool end)
        {
            float p = end || duration <= 0f ? 1f : Math.Clamp(time / duration, 0f, 1f);
            apply?.Invoke(p >= 1f ? 1f : Eval(ease, p));
        }

        static float Eval(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.InQuad: return p * p;
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                default: return p;
            }
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        readonly List<float> starts = new List<float>();
        float lastStart;

        internal Sequence() { }

        // After everything already in; the tween's own delay comes first.
        public Sequence Append(Tween tween)
        {
            float start = Duration;
            lastStart = start + tween.delay;
            return Insert(tween, start);
        }

        // When the last appended tween starts (after its delay), plus this one's own delay.
        public Sequence Join(Tween tween) => Insert(tween, lastStart);

        Sequence Insert(Tween tween, float start)
        {
            tween.isNested = true;
            items.Add(tween);
            starts.Add(start);
            return this;
        }

        internal override float Duration
        {
            get
            {
                float d = 0f;
                for (int i = 0; i < items.Count; i++) d = Math.Max(d, starts[i] + items[i].FullLength);
                return d;
            }
        }

        internal override bool TargetAlive
        {
            get
            {
                for (int i = 0; i < items.Count; i++)
                    if (!items[i].TargetAlive) return false;
                return true;
            }
        }

        internal override void Show(float time, bool end)
        {
            for (int i = 0; i < items.Count; i++)
                items[i].Goto(end ? float.PositiveInfinity : time - starts[i]);
        }

        internal override void NextLoop()
        {
            for (int i = 0; i < items.Count; i++) items[i].Rewind();
        }

        internal override void Rewind()
        {
            base.Rewind();
            NextLoop();
        }
    }
}
