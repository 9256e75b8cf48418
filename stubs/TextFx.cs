// Stand-in for TextFx (letter-by-letter text animation): a TextFxUGUI is a Text whose AnimationManager
// plays its animations over the engine's frames and calls back when they end. No letters are drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TextFx
{
    public class TextFxUGUI : Text
    {
        TextFxAnimationManager animationManager;

        public TextFxAnimationManager AnimationManager => animationManager ?? (animationManager = new TextFxAnimationManager(this));
    }

    public class TextFxAnimationManager
    {
        readonly TextFxUGUI owner;
        readonly List<LetterAnimation> animations = new List<LetterAnimation>();

        internal TextFxAnimationManager(TextFxUGUI owner) { this.owner = owner; }

        // The animations are set up in the editor; here one with a single action stands for each.
        public LetterAnimation GetAnimation(int index)
        {
            while (animations.Count <= index) animations.Add(new LetterAnimation());
            return animations[index];
        }

        /// <summary>Plays the animations one after another after the delay (scaled time, while the text is active) and
        /// then calls onFinish; a destroyed text never finishes.</summary>
        public void PlayAnimation(float delay, Action onFinish)
        {
            GetAnimation(0);
            float remaining = delay;
            foreach (LetterAnimation a in animations) remaining += a.Duration;
            Action tick = null;
            tick = () =>
            {
                if (owner == null) { PlayerLoop.FrameUpdate -= tick; return; }
                if (!owner.isActiveAndEnabled) return;
                remaining -= Time.deltaTime;
                if (remaining > 0) return;
                PlayerLoop.FrameUpdate -= tick;
                onFinish?.Invoke();
            };
            PlayerLoop.FrameUpdate += tick;
        }
    }

    public class LetterAnimation
    {
        readonly List<LetterAction> actions = new List<LetterAction>();

        public LetterAction GetAction(int index)
        {
            while (actions.Count <= index) actions.Add(new LetterAction());
            return actions[index];
        }

        // Actions run one after another; each lasts its letters' delay spread plus its own time.
        internal float Duration
        {
            get
            {
                GetAction(0);
                float total = 0;
                foreach (LetterAction a in actions) total += Math.Max(a.m_delay_progression.from, a.m_delay_progression.to) + LetterAction.Seconds;
                return total;
            }
        }
    }

    public class LetterAction
    {
        internal const float Seconds = 0.5f;

        public ActionFloatProgression m_delay_progression = new ActionFloatProgression();
    }

    /// <summary>A value spread over the letters, from the first letter's to the last's.</summary>
    public class ActionFloatProgression
    {
        internal float from, to;

        public void SetEased(float fromValue, float toValue) { from = fromValue; to = toValue; }
    }
}
