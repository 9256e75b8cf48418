// Not a stand-in itself: the next-frame queue that the service stand-ins (store, ads, sign-in) answer
// through, as the real services answer a call later and not inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class NextFrame
    {
        static readonly List<Action> pending = new List<Action>();
        static bool hooked;

        /// <summary>Runs the action on the next frame; a scene reset (PlayerLoop.Reset) drops it.</summary>
        internal static void Run(Action action)
        {
            if (!hooked)
            {
                hooked = true;
                PlayerLoop.FrameUpdate += RunPending;
                PlayerLoop.Cleared += pending.Clear;
            }
            pending.Add(action);
        }

        static void RunPending()
        {
            List<Action> due = new List<Action>(pending);
            pending.Clear();
            foreach (Action action in due)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
