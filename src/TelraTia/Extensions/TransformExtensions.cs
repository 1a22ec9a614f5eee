using UnityEngine;

namespace TelraTia.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Puts the transform on its parent's origin, unrotated and at scale one.
        /// </summary>
        public static void ResetLocalValues(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Sets the local scale that gives the transform this world scale under its parent.
        /// </summary>
        public static void SetLossyScale(this Transform transform, Vector3 lossyScale)
        {
            transform.localScale = transform.parent != null ? lossyScale.Div(transform.parent.lossyScale) : lossyScale;
        }
    }
}
