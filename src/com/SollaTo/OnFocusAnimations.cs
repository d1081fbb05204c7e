/*
 * Drives an Animator from focus events: while enabled it is subscribed to the assigned
 * AbstractFocusListener. When the focused or blurred object is this GameObject, it resets the
 * listed triggers and then sets one trigger, either the fixed name or a random pick from an array.
 * Events about other objects are ignored.
 */
namespace com.SollaTo
{
	using com.SollaTo.Collections.Generic;
	using UnityEngine;


	public class OnFocusAnimations : MonoBehaviour, IFocusListenerSubscriber
	{
		public AbstractFocusListener abstractFocusListener;
		public Animator animator;

		[Header("On Focused")]
		public string 		onFocusedTrigger;
		public bool			useRandomTriggerOnFocused;
		public string[] 	onFocusedRandomTriggers;
		public string[] 	onFocusedResetTriggers;

		[Header("On Blurred")]
		public string 		onBlurredTrigger;
		public bool 		useRandomTriggerOnBlurred;
		public string[] 	onBlurredRandomTriggers;
		public string[] 	onBlurredResetTriggers;


		protected virtual void OnEnable()
		{
			// Subscription follows the enabled state; OnDisable detaches the same handlers, so a
			// disabled component receives no events.
			abstractFocusListener.Subscribe(this);
		}

		protected virtual void OnDisable()
		{
			abstractFocusListener.Unsubscribe(this);
		}

		private string OnFocusedTriggerToUse
		{
			get
			{
				string result;
				if(!useRandomTriggerOnFocused)
				{
					result = onFocusedTrigger;
				}
				else
				{
					// In random mode a null pick becomes an empty string trigger name.
					result = onFocusedRandomTriggers.RandomElement() ?? string.Empty;
				}
				return result;
			}
		}

		private string OnBlurredTriggerToUse
		{
			get
			{
				string result;
				if(!useRandomTriggerOnBlurred)
				{
					result = onBlurredTrigger;
				}
				else
				{
					result = onBlurredRandomTriggers.RandomElement() ?? string.Empty;
				}
				return result;
			}
		}

		public void OnFocused(GameObject gameObjectFocused)
		{
			if (gameObjectFocused != gameObject)
			{
				return;
			}

			// Resetting first clears these triggers if still pending from earlier events, so they
			// cannot fire together with the new one.
			foreach (var onFocusedResetTrigger in onFocusedResetTriggers)
			{
				animator.ResetTrigger(onFocusedResetTrigger);
			}
			animator.SetTrigger(OnFocusedTriggerToUse);
		}

		public void OnBlurred(GameObject gameObjectBlurred)
		{
			if (gameObjectBlurred != gameObject)
			{
				return;
			}

			foreach (var onBlurredResetTrigger in onBlurredResetTriggers)
			{
				animator.ResetTrigger(onBlurredResetTrigger); 
			}
			animator.SetTrigger(OnBlurredTriggerToUse); 
		}
	}
}
