/*
 * Plays a named clip on each Animation in turn, walking the array forward or backward with a delay
 * between plays and a longer pause after wrapping round. The coroutine is started by name on
 * enable so that stopping it by name on disable works.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using com.SollaTo.Collections.Generic;

namespace com.SollaTo
{
	/// <summary>
	/// 	The classic ping pong animation is a special case of this component where the target animation is
	/// 	compose of only two clips.
	/// </summary>
	public class AnimationLoopThrough : MonoBehaviour {
		public	Animation[]				animations;
		public	string					animationName;
		public	float					delay = 1.0f;
		public	float					loopEndDelay = 1.0f;
		
		public	float					initialDelay = 1.0f;
		
		public	bool					stopBeforePlay = false;
		public	bool					reverse = false;
		public	bool					pingpong = false;
		public	bool					dontRepeatTailOnPingPong = true;
		
		[ContextMenu("Search animations in  children")]
		public void SearchAnimationsInChildren() {
			animations = this.GetComponentsInChildren<Animation>();
		}
		
		protected virtual void OnEnable() {
			StartCoroutine("Loop");
		}
		
		protected virtual void OnDisable() {
			StopCoroutine("Loop");
		}
		
		protected virtual IEnumerator Loop() {
			if(animations.Length <= 0)
				yield break;

			Animation current = reverse ? animations[animations.Length - 1] : animations[0];
			
			yield return new WaitForSeconds(initialDelay);
			while(true) {
				if(stopBeforePlay)
					current.Stop(animationName);				
				
				current.Play(animationName);
				
				current = reverse ? ListUtil.PreviousOrLoop(current, animations) : ListUtil.NextOrLoop(current, animations);
				// endOfLoop is true when the step lands back on the starting end of the array for
				// the current direction.
				bool endOfLoop = current == (reverse ? animations[animations.Length - 1] : animations[0]);
				
				if(endOfLoop && pingpong) {
					// Pingpong flips the reverse field itself, so the new direction persists
					// through disable and re-enable; the extra step keeps the turning animation
					// from playing twice.
					reverse = !reverse;
					current = reverse ? animations[animations.Length - 1] : animations[0];
					if(dontRepeatTailOnPingPong) {
						current = reverse ? ListUtil.PreviousOrLoop(current, animations) : ListUtil.NextOrLoop(current, animations);
					}
				}
				
				yield return new WaitForSeconds(endOfLoop ? loopEndDelay : delay);
			}
		}
	}
}
