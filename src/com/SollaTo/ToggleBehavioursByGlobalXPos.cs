using System.Linq;
using UnityEngine;

namespace com.SollaTo {
    public class ToggleBehavioursByGlobalXPos : MonoBehaviour {

        public Behaviour[] componentsToToggle;
        public Renderer[] renderersToToggle;

        public float min;
        public float max;
        public bool activeIfInside;

        private bool lastWasOutside;

        protected virtual void Start()
        {
            var outOfBounds = transform.position.x < min || transform.position.x > max;
            var toggleState = outOfBounds ? !activeIfInside : activeIfInside;
            for (var idx = 0; idx < componentsToToggle.Length; idx++)
                componentsToToggle[idx].enabled = toggleState;
            for (var idx = 0; idx < renderersToToggle.Length; idx++)
                renderersToToggle[idx].enabled = toggleState;
            lastWasOutside = outOfBounds;
        }

        protected virtual void Update()
        {
            var outOfBounds = transform.position.x < min || transform.position.x > max;
            if (outOfBounds != lastWasOutside) {
                var toggleState = outOfBounds ? !activeIfInside : activeIfInside;
                for (var idx = 0; idx < componentsToToggle.Length; idx++)
                    componentsToToggle[idx].enabled = toggleState;
                for (var idx = 0; idx < renderersToToggle.Length; idx++)
                    renderersToToggle[idx].enabled = toggleState;
            }
            lastWasOutside = outOfBounds;
        }

        [ContextMenu("Search Behaviours In This GameObject")]
        public void SearchBehavioursInThisGameObject()
        {
            componentsToToggle = GetComponents<Behaviour>().Where(x => x != this).ToArray();
            renderersToToggle = GetComponents<Renderer>().Where(x => x != this).ToArray();
        }

        [ContextMenu("Search Behaviours In This Children")]
        public void SearchBehavioursInChildren()
        {
            componentsToToggle = GetComponentsInChildren<Behaviour>().Where(x => x != this).ToArray();
            renderersToToggle = GetComponentsInChildren<Renderer>().Where(x => x != this).ToArray();
        }

    }
}
