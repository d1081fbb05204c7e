/*
 * Base for components that raise Focused and Blured events with a GameObject; Subscribe and
 * Unsubscribe attach or detach a subscriber's OnFocused and OnBlurred together.
 */
namespace com.SollaTo
{
	using UnityEngine;

	public abstract class AbstractFocusListener : MonoBehaviour
	{
		public abstract event GameObjectDelegate Focused;
		public abstract event GameObjectDelegate Blured;

		public void Subscribe(IFocusListenerSubscriber subscriber)
		{
			Focused += subscriber.OnFocused;
			Blured  += subscriber.OnBlurred;
		}

		public void Unsubscribe(IFocusListenerSubscriber subscriber)
		{
			Focused -= subscriber.OnFocused;
			Blured -= subscriber.OnBlurred;
		}
	}
}
