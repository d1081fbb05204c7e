/*
 * Turns a UICenterOnChild's onCenter and onFinished callbacks into Focused and Blured events
 * carrying the child: centering a different child blurs the previous one and focuses the new one.
 * The callbacks are attached on enable and detached on disable and destroy.
 */
using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{
	public class UICenterOnChildToFocusListener : AbstractFocusListener 
	{
		public UICenterOnChild 	centerOnChild;
		/// <summary>
		/// Kept across disable, so after re-enabling, the next centering compares against the child
		/// centered before.
		/// </summary>
		private GameObject 		lastCenteredObject;
		private bool			isFocusing;

		public sealed override event GameObjectDelegate Focused = delegate(GameObject a) {};
		public sealed override event GameObjectDelegate Blured = delegate(GameObject a) {};

		protected virtual void OnEnable()
		{
			centerOnChild.onCenter += OnCenter;
			centerOnChild.onFinished += OnFinished;
		}

		protected virtual void OnDisable()
		{
			centerOnChild.onCenter -= OnCenter;
			centerOnChild.onFinished -= OnFinished;
		}

		protected virtual void OnDestroy()
		{
			centerOnChild.onCenter -= OnCenter;
			centerOnChild.onFinished -= OnFinished;
		}

		private void OnFinished()
		{
			if (lastCenteredObject != null && !isFocusing)
			{
				DoFocus(lastCenteredObject);
			}
		}

		private void OnCenter(GameObject centeredObject)
		{
			// Example: centering A then B raises Focused(A), then Blured(A) and Focused(B);
			// centering A again while A is last raises nothing.
			if (lastCenteredObject != null)
			{
				if (lastCenteredObject != centeredObject)
				{
					DoBlur(lastCenteredObject);
					DoFocus(centeredObject);
				}
			}
			else
			{
				DoFocus(centeredObject);
			}
			lastCenteredObject = centeredObject;
		}

		private void DoFocus(GameObject focusedGameObject)
		{
			isFocusing = true;
			Focused(focusedGameObject);
		}

		private void DoBlur(GameObject blurredGameObject)
		{
			isFocusing = false;
			Blured(blurredGameObject);
		}
	}
}
