/*
 * Sets this object's local position, local Euler angles and local scale to random values between
 * per-axis inspector minimums and maximums. Each part has its own flag, and the randomizing runs
 * from the context menu or when other code calls it. ResetTransform passes the transform to a
 * shared extension that resets its local values.
 */
using UnityEngine;
using TelraTia.Extensions;

public class TransformRandomizer : MonoBehaviour 
{
    #region Inspector Fields
    [Header ("Transform Randomizer - Parameters"),Space]
    [SerializeField]
    private bool m_RandomizePosition;
    [SerializeField, Space]
    private bool m_RandomizeRotation;
    [SerializeField, Space]
    private bool m_RandomizeScale;

    //position
    [SerializeField, ConditionalShow("m_RandomizePosition")]
    private Vector3 m_PositionMin = Vector3.zero;
    [SerializeField, ConditionalShow("m_RandomizePosition")]
    private Vector3 m_PositionMax = Vector3.zero;

    //rotation
    [SerializeField, ConditionalShow("m_RandomizeRotation")]
    private Vector3 m_LocalEunerAnglesMin = Vector3.zero;
    [SerializeField, ConditionalShow("m_RandomizeRotation")]
    private Vector3 m_LocalEunerAnglesMax = Vector3.zero;

    //scale
    [SerializeField, ConditionalShow("m_RandomizeScale")]
    private Vector3 m_LocalScaleMin = Vector3.one;
    [SerializeField, ConditionalShow("m_RandomizeScale")]
    private Vector3 m_LocalScaleMax = Vector3.one;
    #endregion

    [ContextMenu ("Rrandomize")]
    public void RandomizeTransformProperties()
    {
        // All three vectors are drawn before the flags are checked, so disabled parts still use up
        // random numbers.
        Vector3 randomPosition = RandomizeVector3(m_PositionMin, m_PositionMax);
        Vector3 randomLocationEuler = RandomizeVector3(m_LocalEunerAnglesMin, m_LocalEunerAnglesMax);
        Vector3 randomLocalScale = RandomizeVector3(m_LocalScaleMin, m_LocalScaleMax);

        if(m_RandomizePosition)
        {
            // Position is set locally, so it is relative to the parent.
            transform.localPosition = randomPosition;
        }

        if(m_RandomizeRotation)
        {
            transform.localEulerAngles = randomLocationEuler;
        }

        if(m_RandomizeScale)
        {
            transform.localScale = randomLocalScale;
        }
    }

    public void ResetTransform()
    {
        transform.ResetLocalValues();
    }

    private Vector3 RandomizeVector3(Vector3 min, Vector3 max)
    {
        // The float overload of Random.Range includes both ends. For example, min 0.5 and max 2 on
        // x gives any value from 0.5 to 2, and equal bounds return that value.
        float randomX = Random.Range(min.x, max.x);
        float randomY = Random.Range(min.y, max.y);
        float randomZ = Random.Range(min.z, max.z);

        return new Vector3(randomX, randomY, randomZ);
    }
}
