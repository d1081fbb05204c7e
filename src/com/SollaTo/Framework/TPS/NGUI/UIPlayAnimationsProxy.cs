namespace com.SollaTo.Framework.TPS.NGUI
{
	using System.Collections;
	using UnityEngine;

	/// <summary>
	/// Plays its enabled UIPlayAnimations: PlayNow at once, Play after delay seconds.
	/// </summary>
	public class UIPlayAnimationsProxy : MonoBehaviour
	{
		public UIPlayAnimation[] animations;
		public bool forward = true;
		public bool onlyIfDifferent;
		public float delay;

		public void Play()
		{
			// A delay of 0 or less plays within this call. The coroutine needs an active
			// GameObject.
			if (delay > 0)
			{
				StartCoroutine(PlayAfterDelay());
			}
			else
			{
				PlayNow();
			}
		}

		public void PlayNow()
		{
			foreach (UIPlayAnimation anim in animations)
			{
				// Only enabled entries play. A null entry throws.
				if (anim.enabled)
				{
					anim.Play(forward, onlyIfDifferent);
				}
			}
		}

		private IEnumerator PlayAfterDelay()
		{
			// WaitForSeconds runs on scaled time, so a time scale of 0 holds the play back.
			yield return new WaitForSeconds(delay);
			PlayNow();
		}
	}
}
