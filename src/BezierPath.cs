using UnityEngine;

/// <summary>
/// Bezier curve through the control points (this object's children when none are set), from
/// ratio 0 at the first point to 1 at the last. PreCalculatePoints takes the points' current
/// positions and must run before the first lookup.
/// </summary>
public class BezierPath : MonoBehaviour
{
    [SerializeField]
    protected Transform[] m_ControlPoints;

    private Vector3[] m_Points = new Vector3[0];
    private Vector3[] m_Work = new Vector3[0];

    public void PreCalculatePoints()
    {
        Transform[] controlPoints = m_ControlPoints;
        if (controlPoints == null || controlPoints.Length == 0)
        {
            controlPoints = new Transform[transform.childCount];
            for (int i = 0; i < controlPoints.Length; i++)
                controlPoints[i] = transform.GetChild(i);
        }

        m_Points = new Vector3[controlPoints.Length];
        for (int i = 0; i < m_Points.Length; i++)
            m_Points[i] = controlPoints[i].position;
        m_Work = new Vector3[m_Points.Length];
    }

    public Vector3 GetPointOnPath(float ratio)
    {
        if (m_Points.Length == 0)
            return transform.position;

        ratio = Mathf.Clamp01(ratio);
        System.Array.Copy(m_Points, m_Work, m_Points.Length);
        for (int level = m_Work.Length - 1; level > 0; level--)
        {
            for (int i = 0; i < level; i++)
                m_Work[i] = Vector3.Lerp(m_Work[i], m_Work[i + 1], ratio);
        }
        return m_Work[0];
    }

    /// <summary>
    /// Ratio of the path point nearest the position, searched in steps of ratioIncrement.
    /// </summary>
    public float GetNearestPoint(Vector3 position, float ratioIncrement)
    {
        float nearestRatio = 0f;
        float nearestDistance = float.MaxValue;
        for (float ratio = 0f; ratio <= 1f; ratio += ratioIncrement)
        {
            float distance = (GetPointOnPath(ratio) - position).sqrMagnitude;
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearestRatio = ratio;
            }
        }
        return nearestRatio;
    }
}
