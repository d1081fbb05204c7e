namespace com.SollaTo
{
    using UnityEngine;

    public static class TransformExtensions
    {
        /// <summary>
        /// Copies the local position, rotation and scale.
        /// </summary>
        public static void CopyLocalTransforms(this Transform to, Transform from)
        {
            // The receiver takes the values: a.CopyLocalTransforms(b) gives a the transforms of b.
            to.localPosition = from.localPosition;
            to.localEulerAngles = from.localEulerAngles;
            to.localScale = from.localScale;
        }
    }
}
