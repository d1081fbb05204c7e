/*
 * Each frame moves this object so the chosen axes follow the target plus offset, leaving the other
 * axes where they are; a missing target disables the component.
 */
using UnityEngine;

using com.SollaTo.Collections.Generic;

namespace com.SollaTo
{
	public class CopyPosition : MonoBehaviour {
		public	Transform				target;
		public	Vector3					offset;
		public	bool					copyX = false;
		public	bool					copyY = false;
		public	bool					copyZ = false;
		
		protected virtual void Awake() {
			if(target == null) {
				Debug.LogWarning("No target set.", gameObject);
				enabled = false;
			}
		}
		
		protected virtual void Update() {
			if(target == null) {
				Debug.LogWarning("Target not set or lost.", gameObject);
				enabled = false;
				return;
			}
			transform.position = new Vector3 {
				x = copyX ? target.position.x + offset.x : transform.position.x,
				y = copyY ? target.position.y + offset.y : transform.position.y,
				z = copyZ ? target.position.z + offset.z : transform.position.z
			};
		}
		
		[ContextMenu("UseCurrentOffset")]
		protected void UseCurrentOffset() {
			// Captures the present gap so the current layout is kept; e.g. this object at (0,5,0)
			// and the target at (0,1,0) give offset (0,4,0).
			offset = transform.position - target.position;
		}
	}
}
