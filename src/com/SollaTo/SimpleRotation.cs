using UnityEngine;

namespace com.SollaTo {
    public class SimpleRotation : MonoBehaviour {

        public Vector3 velocity;
        public Space relativeTo;

        protected virtual void Update()
        {
            transform.Rotate(velocity * Time.deltaTime, relativeTo);
        }

    }
}
