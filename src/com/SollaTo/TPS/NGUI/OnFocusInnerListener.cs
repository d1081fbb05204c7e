/*
 * Obsolete base for components raising parameterless Focused and Blured events; Subscribe and
 * Unsubscribe attach or detach a subscriber's OnFocused and OnBlured together.
 */
using System;
using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{
	[Obsolete]
	public abstract class OnFocusInnerListener : MonoBehaviour
	{
		public abstract event VoidDelegate Focused;
		public abstract event VoidDelegate Blured;

		public void Subscribe(IOnFocusInnerListenerSubscriber subscriber)
		{
			Focused += subscriber.OnFocused;
			Blured += subscriber.OnBlured;
		}
		public void Unsubscribe(IOnFocusInnerListenerSubscriber subscriber)
		{
			Focused -= subscriber.OnFocused;
			Blured -= subscriber.OnBlured;
		}
	}
}
