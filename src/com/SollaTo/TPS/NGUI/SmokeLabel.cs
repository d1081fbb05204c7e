using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{
    [RequireComponent(typeof(SpringPosition))]
    public class SmokeLabel : MonoBehaviour
    {
        public UILabel label;
        public SpringPosition springPosition;

        Vector3 desiredPosition;

        protected virtual void Awake()
        {
            if (springPosition == null)
            {
                springPosition = GetComponent<SpringPosition>();
            }

            // The spring moves its own transform, so it has to sit on this object for the offset
            // to move the label.
            if (springPosition.gameObject != gameObject)
            {
                Debug.LogError("The SprintPosition must be attached to this same game object", gameObject);
            }

            // It stays off until the first SmoothOffset, so the spring does not pull the label to
            // a default target.
            springPosition.enabled = false;

            desiredPosition = transform.localPosition;
        }

        /// <summary>
        /// Offsets add up toward the target rather than the current position, so calls made during
        /// motion stack correctly.
        /// </summary>
        public void SmoothOffset(Vector3 offset, float strength)
        {
            desiredPosition += offset;
            springPosition.strength = strength;
            springPosition.target = desiredPosition;
            springPosition.worldSpace = false;
            springPosition.enabled = true;
        }
    }
}
