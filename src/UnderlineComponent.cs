/*
 * Gives an underline's LineRenderer and two anchor transforms whose world positions mark where its
 * line starts and ends.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class UnderlineComponent : MonoBehaviour 
{
    [SerializeField] private Transform m_StartAnchor;
    [SerializeField] private Transform m_EndAnchor;

    private LineRenderer m_LineRenderer;

    /// <summary>
    /// Fetched lazily and cached; RequireComponent ensures a LineRenderer exists on this
    /// GameObject.
    /// </summary>
    public LineRenderer LineRenderer
    {
        get
        {
            if (m_LineRenderer != null)
            {
                return m_LineRenderer;
            }

            m_LineRenderer = GetComponent<LineRenderer>();

            return m_LineRenderer;
        }
    }

    /// <summary>
    /// World-space position; m_StartAnchor must be assigned or reading this throws.
    /// </summary>
    public Vector3 StartPos
    {
        get { return m_StartAnchor.position; }
    }

    public Vector3 EndPos
    {
        get { return m_EndAnchor.position; }
    }
}
