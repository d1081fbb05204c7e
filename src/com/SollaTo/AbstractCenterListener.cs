/*
 * Base for components that raise Centering and Centered events with a GameObject; Subscribe and
 * Unsubscribe attach or detach both of a subscriber's handlers in one call.
 */
using UnityEngine;

namespace com.SollaTo
{
	public abstract class AbstractCenterListener : MonoBehaviour
	{
		public abstract event GameObjectDelegate Centering;
		public abstract event GameObjectDelegate Centered;

		public void Subscribe(ICenterListenerSubscriber subscriber)
		{
			Centering += subscriber.OnCentering;
			Centered  += subscriber.OnCentered;
		}

		public void Unsubscribe(ICenterListenerSubscriber subscriber)
		{
			Centering -= subscriber.OnCentering;
			Centered -= subscriber.OnCentered;
		}
	}
}
