using com.talvedex;
using UnityEngine;

namespace com.SollaTo {
    public class RelativePositionConstraint : MonoBehaviour {
        

        #region Fields

        /// <summary>
        /// Reference to the transform that we will use to evaluate the desired position
        /// </summary>
        public Transform copyTo;

        /// <summary>
        /// Reference to the transform that will be evaluated with the curve
        /// </summary>
        public Transform copyFrom;

        /// <summary>
        /// How the world coordinates should be evaluated to the local position
        /// </summary>
        public AnimationCurve curve;

        #region From position

        /// <summary>
        /// Where do we want the target coordinate minimum (x)
        /// </summary>
        public Vector3 targetMin;

        /// <summary>
        /// Where do we want the target coordinate maximum (x)
        /// </summary>
        public Vector3 targetMax;

        /// <summary>
        /// Which axis we want to evaluate from
        /// </summary>
        public Axis xFrom;

        /// <summary>
        /// Which axis we want to evaluate from
        /// </summary>
        public Axis yFrom = Axis.Y;

        /// <summary>
        /// Which axis we want to evaluate from
        /// </summary>
        public Axis zFrom = Axis.Z;

        #endregion

        #region Toggles

        public bool copyX;
        public bool copyY;
        public bool copyZ;

        public bool invertX;
        public bool invertY;
        public bool invertZ;

        #endregion

        public Space fromSpace;
        public Space toSpace;

        #endregion Fields

        #region Internal

        /// <summary>
        /// For debbuging purposes.
        /// </summary>
        public Vector3 origFromPos;

        /// <summary>
        /// For debbuging purposes.
        /// </summary>
        public Vector3 fromPos;

        #endregion Internal


        
        public enum Axis {
            X,
            Y,
            Z
        }


        protected virtual void Update()
        {
            origFromPos = fromSpace == Space.World ? copyFrom.position : copyFrom.localPosition;

            fromPos.x = xFrom == Axis.X ? origFromPos.x : xFrom == Axis.Y ? origFromPos.y : origFromPos.z;
            fromPos.y = yFrom == Axis.X ? origFromPos.x : yFrom == Axis.Y ? origFromPos.y : origFromPos.z;
            fromPos.z = zFrom == Axis.X ? origFromPos.x : zFrom == Axis.Y ? origFromPos.y : origFromPos.z;

            Vector3 cpTo = toSpace == Space.Self ? copyTo.localPosition : copyTo.position;
            
            if (copyX) {
                cpTo.x = curve.Evaluate(Math.Relative01FromAbsolute(fromPos.x, targetMin.x, targetMax.x));
                if (invertX) {
                   cpTo.x = -cpTo.x;
                }
            }
            if (copyY) {
                cpTo.y = curve.Evaluate(Math.Relative01FromAbsolute(fromPos.y, targetMin.y, targetMax.y));
                if (invertY) {
                    cpTo.y = -cpTo.y;
                }
            }
            if (copyZ) {
                cpTo.z = curve.Evaluate(Math.Relative01FromAbsolute(fromPos.z, targetMin.z, targetMax.z));
                if (invertZ) {
                    cpTo.z = -cpTo.z;
                }
            }

            if (toSpace == Space.Self)
                transform.localPosition = cpTo;
            else
                transform.position = cpTo;
        }

    }
}
