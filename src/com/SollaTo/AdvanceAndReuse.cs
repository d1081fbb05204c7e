/*
 * Recycles a row of transforms along z as a target moves forward. The list is kept ordered back to
 * front, and whenever the target gets farAwayThreshold or more ahead of the rearmost transform,
 * that transform jumps to nextPosition and becomes the front. Awake snapshots the starting order
 * and rear position so Reset can rebuild the row later.
 */
using System.Collections.Generic;
using UnityEngine;
using com.SollaTo.Collections.Generic;

namespace com.SollaTo
{
	public class AdvanceAndReuse : MonoBehaviour {
		public	List<Transform>				advanzables;
		public	float						farAwayThreshold;
		private	Vector3						nextPosition;
		public	Vector3				offset;
		public	Transform					target;
		
		private List<Transform>				originalOrder;
		private Vector3								mostBackOriginalPosition;

		public Transform MostBack {
			get {
				return advanzables == null || advanzables.Count == 0 ? null :
					advanzables[0];
			}
		}
				
		public Transform MostFront {
			get {
				return advanzables == null || advanzables.Count == 0 ? null :
					advanzables[advanzables.Count - 1];
			}
		}
		public bool IsMostBackTooBack {
			get {
				return target.position.z - MostBack.position.z >= farAwayThreshold;
			}
		}
		
		protected virtual void Update() {		
			if(MostBack == null) return;
			
			// With offset (0,0,10) and items at z 0, 10, 20, 30, nextPosition starts at z 40; once
			// the target is threshold past z 0, that item moves to 40, goes last, and nextPosition
			// becomes 50.
			if(IsMostBackTooBack) {
				AdvanceMostBack();
				CalculateNextPosition();
			}
		}
		
		protected void AdvanceMostBack() {
			Transform t = MostBack;
			t.position = nextPosition;
			// A single item is moved but not reordered, since it is both the back and the front.
			if(advanzables.Count >= 2) {
				advanzables.RemoveAt(0);
				advanzables.Add(t);
			}
		}
		
		protected virtual void Awake() {
			originalOrder = new List<Transform>(advanzables);
			if(MostBack != null) {
				mostBackOriginalPosition = MostBack.position;
			}
			InitNextPosition();
		}
		
		private void InitNextPosition() {
			nextPosition = MostFront.position + offset;
		}
		
		protected virtual void CalculateNextPosition() {
			nextPosition += offset;
		}

		[ContextMenu("AutocalculateOffset")]		
		protected void AutocalculateOffset() {
			if(advanzables != null && advanzables.Count >= 2) {
				offset = advanzables[1].position - advanzables[0].position;
			} else {
				Debug.LogWarning("Can not autocalculate offset, not enough advanzable transfomrs.");
			}
		}
		
		[ContextMenu("Reset")]
		public void Reset() {
			advanzables = new List<Transform>(originalOrder);
			Transform back = MostBack;
			if(back != null) {
				back.position = mostBackOriginalPosition;
			}
			if(advanzables.Count >=2 ) {
				for(int i = 1; i < advanzables.Count; ++i) {
					advanzables[i].position = mostBackOriginalPosition + offset * i;
				}
			}
			InitNextPosition();
		}
		
		
	}
}
