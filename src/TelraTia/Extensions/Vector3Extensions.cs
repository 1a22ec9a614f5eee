/*
 * Vector arithmetic done one component at a time, plus a NaN check. Div is what lets a world scale
 * be divided by a parent's scale.
 */
using UnityEngine;

namespace TelraTia.Extensions
{
    /// <summary>
    /// Component by component operations on vectors.
    /// </summary>
    public static class Vector3Extensions
    {
        public static Vector3 Mul(this Vector3 self, Vector3 other)
        {
            return new Vector3(self.x * other.x, self.y * other.y, self.z * other.z);
        }

        public static Vector3 Div(this Vector3 self, Vector3 other)
        {
            // A zero component in other gives infinity in that component, or NaN for 0/0, and only
            // the NaN case is caught by IsNaN.
            return new Vector3(self.x / other.x, self.y / other.y, self.z / other.z);
        }

        public static bool IsNaN(this Vector3 self)
        {
            return float.IsNaN(self.x) || float.IsNaN(self.y) || float.IsNaN(self.z);
        }
    }
}
