/*
 * Serializable holder whose only members define a NaN-based "unset" Vector3 and check a vector for
 * NaN components.
 */
using UnityEngine;

//-------------------------------------------------------------
// HouseLightingData
//-------------------------------------------------------------
[System.Serializable]
public class HouseLightingData
{
  private static readonly Vector3 DEFAULT_VECTOR3 = new Vector3(float.NaN, float.NaN, 0f);


  /// <summary>
  /// Any single NaN component makes the vector invalid, so DEFAULT_VECTOR3 fails this check.
  /// </summary>
  private bool IsVector3Valid(Vector3 input)
    {
        return !float.IsNaN(input.x) && !float.IsNaN(input.y) && !float.IsNaN(input.z);
    }
}
