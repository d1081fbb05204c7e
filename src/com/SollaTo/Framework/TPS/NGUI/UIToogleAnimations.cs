/*
 * Plays sets of NGUI UIPlayAnimation components chosen by whether target is active in the
 * hierarchy, both when this component is enabled and when Play is called from code or the context
 * menu. Only entries whose own enabled flag is set are played, each with the shared forward and
 * onlyIfDifferent settings.
 */
namespace com.SollaTo.Framework.TPS.NGUI
{
	using UnityEngine;

	public class UIToogleAnimations : MonoBehaviour 
	{
		public UIPlayAnimation[] enableAnimations;
		public UIPlayAnimation[] disableAnimations;
		public UIPlayAnimation[] ifActivatedAnims;
		public UIPlayAnimation[] ifDeactivatedAnims;
		public GameObject target;
		public bool onlyIfDifferent;
		public bool forward = true;
		public bool playAnimsOnEnabled = true;
		public bool invertOnEnabled = true;

		protected virtual void OnEnable()
		{
			if (playAnimsOnEnabled)
			{
				// With invertOnEnabled set the choice is flipped: an inactive target plays
				// ifActivatedAnims. Without it, an active target plays ifActivatedAnims.
				var anims = invertOnEnabled ?
					!target.activeInHierarchy ?
						ifActivatedAnims :
						ifDeactivatedAnims :
					target.activeInHierarchy ?
						ifActivatedAnims :
						ifDeactivatedAnims;

				foreach (UIPlayAnimation animForward in anims)
				{
					if (animForward.enabled)
					{
						animForward.Play(forward, onlyIfDifferent);
					}
				}
			}
		}

		[ContextMenu("Play")]
		public void Play()
		{
			// An active target plays disableAnimations then ifActivatedAnims; an inactive one
			// plays enableAnimations then ifDeactivatedAnims.
			if (target.activeInHierarchy)
			{
				foreach (UIPlayAnimation animForward in disableAnimations)
				{
					if (animForward.enabled)
					{
						animForward.Play(forward, onlyIfDifferent);
					}
				}

				foreach (UIPlayAnimation animForward in ifActivatedAnims)
				{
					if (animForward.enabled)
					{
						animForward.Play(forward, onlyIfDifferent);
					}
				}
			}
			else
			{
				foreach (UIPlayAnimation animForward in enableAnimations)
				{
					if (animForward.enabled)
					{
						animForward.Play(forward, onlyIfDifferent);
					}
				}

				foreach (UIPlayAnimation animForward in ifDeactivatedAnims)
				{
					if (animForward.enabled)
					{
						animForward.Play(forward, onlyIfDifferent);
					}
				}
			}
		}
	}
}
