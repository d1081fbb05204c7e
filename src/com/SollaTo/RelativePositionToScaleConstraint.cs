using com.talvedex;
using UnityEngine;

namespace com.SollaTo {
    public class RelativePositionToScaleConstraint : MonoBehaviour {
        

        #region Fields

        /// <summary>
        /// Used as the A piece to evaluate the relative position.
        /// </summary>
        public Transform a;

        /// <summary>
        /// Used as the B piece to evaluate the relative position.
        /// </summary>
        public Transform b;

        /// <summary>
        /// Effectively the object that will be scaled based on the relative position of A to B
        /// </summary>
        public Transform toScale;

        /// <summary>
        /// How the A to B relative position should be transfromed to the target scale.
        /// Evaluated position should be a scale.
        /// </summary>
        public AnimationCurve curve;

        /// <summary>
        /// How the A to B relative position should be transformed to the target position offset.
        /// </summary>
        public AnimationCurve offsetCurve;

        /// <summary>
        /// What is minimal boundary.
        /// When it's value is equals <paramref name="min"/> will evaluate to 0;
        /// </summary>
        public float min;

        /// <summary>
        /// What is the maximum boundary of the A to B position.
        /// When it's value is equals <paramref name="max" />, it will be evaluated as 1.
        /// </summary>
        public float max;

        #endregion
        

        #region Unity Methods

        protected virtual void Update()
        {
            var value = Math.Relative01FromAbsolute(b.position.x - a.position.x, min, max);
            var val = curve.Evaluate(value);
            toScale.localScale = new Vector3(val, val, val);

            var pos = toScale.localPosition;
            pos.z = offsetCurve.Evaluate(value);
            toScale.localPosition = pos;
        }

        #endregion


        #region Utility Menu Items

        [ContextMenu("Set A To Current")]
        public void SetAToCurrent() { a = transform; }

        [ContextMenu("Set B To Current")]
        public void SetBToCurrent() { b = transform; }

        [ContextMenu("Set ToScale To Current")]
        public void SetToScaleToCurrent() { toScale = transform; }

        #endregion
        

    }
}
