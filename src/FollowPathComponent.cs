/*
 * Moves an anchor transform endlessly along a smooth path through a list of waypoints. Initialize
 * bakes the waypoints' local positions into an array and then starts a DOTween path tween on the
 * anchor. The tween is killed before any restart and when the component is destroyed.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Interactive component.
/// Lets interactive object follow path specified by waypoints. Uses DOTween for movement.
/// </summary>
public class FollowPathComponent : BaseInteractiveComponent
{
    [SerializeField]
	protected Transform m_AnimationAnchor;
	[SerializeField]
	protected float m_AnimationDuration = 10.0f;
	[SerializeField]
	protected List<Transform> m_Waypoints;

    protected Vector3[] m_LocalPositions;
	protected Tweener m_PathTween = null;

    /// <summary>
    /// Called from PieceModel (Prefabs) or InteractiveObjectFactory
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        BakePath();
        StartMovement();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        KillPathTween();
    }

    protected virtual void StartMovement()
    {
        KillPathTween();

        // Catmull-Rom curve through the baked points at constant speed, looking slightly ahead
        // along the path with Vector3.right passed as the forward axis; SetLoops(-1) repeats it
        // forever.
        m_PathTween = m_AnimationAnchor.DOLocalPath(m_LocalPositions, m_AnimationDuration, PathType.CatmullRom, PathMode.Full3D)
                                       .SetEase(Ease.Linear)
                                       .SetLookAt(0.02f, Vector3.right)
                                       .SetLoops(-1);
	}

	protected void BakePath()
	{
        // The array is allocated on the first bake and reused afterwards.
        if (m_LocalPositions == null)
        {
            m_LocalPositions = new Vector3[m_Waypoints.Count];
        }

		for (int i = 0; i < m_Waypoints.Count; i++)
		{		
			m_LocalPositions[i] = m_Waypoints[i].localPosition;
		}
	}

    protected void KillPathTween()
    {
        if (m_PathTween != null)
        {
			m_PathTween.Kill();
            m_PathTween = null;
        }
    }
}
