/*
 * Serializable reference to a component and a method name, invoked by name through SendMessage on
 * the target's GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.Events;


namespace I2.Loc
{
    [Serializable]
	public class EventCallback
	{
		public MonoBehaviour Target;
		public string MethodName = string.Empty;

		public void Execute(UnityEngine.Object Sender = null)
		{
            // Fires only in play mode when a target and method name are set; if no receiver has
            // that method, nothing is reported.
            if (HasCallback() && Application.isPlaying)
                Target.gameObject.SendMessage(MethodName, Sender, SendMessageOptions.DontRequireReceiver);
        }

		public bool HasCallback()
		{
			return Target!=null && !string.IsNullOrEmpty(MethodName);
		}
	}
}
