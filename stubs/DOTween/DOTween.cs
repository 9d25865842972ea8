// Stand-in for the DOTween tween library: linear float tweens, played from a hidden behaviour in the
// engine stand-in's player loop, ahead of the game's own scripts.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Yoyo }

    public enum Ease { Linear }

    public static class DOTween
    {
        private static DOTweenComponent runner;

        /// <summary>A tween that plays at once, handing the setter a value from startValue to endValue each frame.</summary>
        public static Tweener To(Action<float> setter, float startValue, float endValue, float duration)
        {
            if (runner == null)
                runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            Tweener tween = new Tweener(setter, startValue, endValue, duration);
            runner.tweens.Add(tween);
            return tween;
        }

        internal static void Forget(DOTweenComponent component)
        {
            if (runner == component)
                runner = null;
        }
    }

    [DefaultExecutionOrder(-1000)]
    internal class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tweener> tweens = new List<Tweener>();

        void Update()
        {
            tweens.RemoveAll(tween => !tween.Advance(Time.deltaTime));
        }

        void OnDestroy()
        {
            DOTween.Forget(this);
        }
    }

    public class Tweener
    {
        private readonly Action<float> setter;
        private readonly float startValue, endValue, duration;
        private float elapsed;
        private int loops = 1;
        private bool playing = true, killed;

        internal Tweener(Action<float> setter, float startValue, float endValue, float duration)
        {
            this.setter = setter;
            this.startValue = startValue;
            this.endValue = endValue;
            this.duration = duration;
        }

        /// <summary>loops: how many times it runs, -1 for endless; with Yoyo every second run goes back.</summary>
        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        public Tweener SetEase(Ease ease) => this;

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        /// <summary>Stops the tween for good; the runner drops it.</summary>
        public void Kill()
        {
            killed = true;
        }

        /// <summary>Moves the tween on by a frame's time; false once it has finished.</summary>
        internal bool Advance(float deltaTime)
        {
            if (killed)
                return false;
            if (!playing)
                return true;
            elapsed += deltaTime;
            int run = (int)(elapsed / duration);
            float part = elapsed / duration - run;
            bool finished = loops >= 0 && run >= loops;
            if (finished)
            {
                run = loops - 1;
                part = 1;
            }
            if (run % 2 == 1)
                part = 1 - part;
            setter(startValue + (endValue - startValue) * part);
            return !finished;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            DOTween.To(y => target.position.y = y, target.position.y, endValue, duration);
    }
}
