/*
 * Turns each non-null object in toActivate on and then each in toDeactivate off, so one listed in
 * both ends up inactive.
 */
using UnityEngine;
using com.SollaTo.Collections.Generic;

namespace com.SollaTo
{
	public class ActivateDeactivateGameObjects : MonoBehaviour {
		public	GameObject[] 				toActivate;
		public	GameObject[] 				toDeactivate;

		public void ActivateAndDeactivate() {
			foreach(GameObject go in toActivate) {
				if(go != null)
					go.SetActive(true);
			}
			foreach(GameObject go in toDeactivate) {
				if(go != null)
					go.SetActive(false);
			}
		}
	}
}
