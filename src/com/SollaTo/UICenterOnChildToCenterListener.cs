/*
 * Relays UICenterOnChild callbacks as Centering when a child is chosen and Centered when the move
 * finishes. The last centered child is stored because onFinished gives no object.
 */
namespace com.SollaTo
{
	using UnityEngine;

	public class UICenterOnChildToCenterListener : AbstractCenterListener {
		public UICenterOnChild 	centerOnChild;
		private GameObject 		lastCenteredObject;

		public sealed override event GameObjectDelegate Centering = delegate(GameObject a) {};
		public sealed override event GameObjectDelegate Centered = delegate(GameObject a) {};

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

		private void OnFinished()
		{
			// Before any onCenter this passes null.
			Centered(lastCenteredObject);
		}

		private void OnCenter(GameObject centeredObject)
		{
			lastCenteredObject = centeredObject;

			Centering(centeredObject);
		}
	}
}
