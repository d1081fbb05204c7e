/*
 * Turns centering events from an AbstractCenterListener into parameterless Focused and Blured
 * events for this GameObject. isShown records whether it is currently focused, so each change
 * fires once; Centering and Centered follow the same rule.
 */
using System;
using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{
	[Obsolete]
	public class CenterToFocusInnerProxyListener : OnFocusInnerListener, ICenterListenerSubscriber
	{
		public AbstractCenterListener abstractCenterListener;

		/// <summary>
		/// Empty delegates let Focused() and Blured() be invoked without a null check.
		/// </summary>
		public sealed override event VoidDelegate Focused = delegate() {};
		public sealed override event VoidDelegate Blured = delegate() {};

		private bool isShown;

		protected virtual void OnEnable()
		{
			abstractCenterListener.Subscribe(this);
		}

		protected virtual void OnDisable()
		{
			abstractCenterListener.Unsubscribe(this);
		}


		#region ICenterListenerSubscriber implementation

		public void OnCentering (GameObject centeringGameObject)
		{
			// Example: once Centering has focused this object, the Centered that follows for it
			// finds isShown true and fires nothing.
			if ((gameObject == centeringGameObject) && !isShown)
			{
				OnFocus ();
			}
			else if (isShown && (gameObject != centeringGameObject))
			{
				OnBlur ();
			}
		}

		public void OnCentered (GameObject centeredGameObject)
		{
			if ((gameObject == centeredGameObject) && !isShown)
			{
				OnFocus ();
			}
			else if (isShown && (gameObject != centeredGameObject))
			{
				OnBlur ();
			}
		}

		private void OnFocus()
		{
			isShown = true;
			Focused ();
		}

		private void OnBlur()
		{
			isShown = false;
			Blured ();
		}

		#endregion
	}
}
