/*
 * Shared easing and horizontal facing constants.
 */
using UnityEngine;

namespace Commons
{
    public static class CommonConstants
    {
        public static readonly AnimationCurve SMOOTH_ANIMATION_CURVE = AnimationCurve.EaseInOut(0, 0, 1, 1);
        /// <summary>
        /// These differ only in the sign of x, so applying the backward one as a scale mirrors
        /// horizontally.
        /// </summary>
        public static readonly Vector3 HORIZONTAL_FORWARD_ORIENTATION = new Vector3(1, 1, 1);
        public static readonly Vector3 HORIZONTAL_BACKWARD_ORIENTATION = new Vector3(-1, 1, 1);
    }
}
