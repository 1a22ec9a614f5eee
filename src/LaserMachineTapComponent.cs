/*
 * Drives a ring of laser beams drawn with line renderers, switched on and off by taps. Initialize
 * spreads the beams evenly around a circle. While active, Update aims each beam at a focal point,
 * pushes its end outward by the current bloom amount, shortens it at the first hit on the
 * Interactable or Default layers, and spaces the line points along it. A tap starts or stops a
 * cycle of configured sequences; each one starts DOTween tweens for rotation, bloom and focal
 * point movement, and the timer moves to the next sequence when its duration ends.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class LaserMachineTapComponent : BaseTapComponent
{
	/// <summary>
	/// Settings for one step of the cycle; m_Duration sets both how long the step lasts and the
	/// total length of the tweens it starts.
	/// </summary>
	[System.Serializable]
	public class LaserSequenceData
	{
		public bool m_Rotate = true;
		public eRotationSequence m_RotationSequence;
		public eFocalPointSequence m_FocalPointSequence;
		public eBloomSequence m_BloomSequence;
		public float m_Duration = 5f;
	}

	public enum eBloomSequence
	{
		None = 0,
		OpenClose = 1
	}

	public enum eRotationSequence
	{
		None = 0,
		Full_Rotation = 1,
		Oscillate = 2
	}

	public enum eFocalPointSequence
	{
		None = 0,
		VerticalFan = 1
	}

	[SerializeField]
	protected Transform m_FocalPointAnchor;

	[SerializeField]
	protected Transform m_LineRenderersParent;

	[SerializeField]
	protected Transform m_LineRendererRadiusAnchor;

	[SerializeField]
	protected List<LineRenderer> m_LineRenderers = new List<LineRenderer>();

	[SerializeField]
	protected List<LaserSequenceData> m_LaserSequences = new List<LaserSequenceData>();

	private const float MAX_LASER_DISTANCE = 25f;

	private const float MAX_BLOOM_AMOUNT = 2.5f;

	private const float MAX_FAN_HEIGHT = 1.5f;

	private static readonly List<string> LAYERS_TO_HIT = new List<string> { "Interactable", "Default" };

	protected LaserSequenceData m_CurrentSequenceData;

	protected Timer m_SequenceTimer = new Timer(0f, false);

	protected Tweener m_RotationTweener;

	protected Tweener m_FocalPointTweener;

	protected Tweener m_BloomTweener;

	/// <summary>
	/// Relative Z rotation used by the rotation tweens; its sign is flipped as they run, so
	/// successive rotations alternate direction.
	/// </summary>
	protected Vector3 m_FullZRotation = new Vector3(0f, 0f, 360f);

	/// <summary>
	/// Read by Update each frame to push beam ends outward from the ring centre, and animated by
	/// the bloom tween.
	/// </summary>
	protected float m_BloomAmount;

	protected int m_CurrentSequenceIndex;

	protected int m_LayerMask;

	protected bool m_IsActive;

	private void Awake()
	{
		// Built once so the raycasts in Update need no per-frame layer lookup; the timer's OnDone
		// advances the cycle.
		m_LayerMask = LayerMask.GetMask(LAYERS_TO_HIT.ToArray());
		m_SequenceTimer.m_OnDone += OnSequenceTimerComplete;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		KillTweeners();
		m_SequenceTimer.m_OnDone -= OnSequenceTimerComplete;
	}

	protected override void Update()
	{
		base.Update();
		if (!m_IsActive)
		{
			return;
		}
		// The timer only advances while active, so a stopped machine never moves on to its next
		// sequence.
		m_SequenceTimer.Update();
		for (int i = 0; i < m_LineRenderers.Count; i++)
		{
			LineRenderer lineRenderer = m_LineRenderers[i];
			Vector3 direction = (m_FocalPointAnchor.position - lineRenderer.transform.position).normalized;
			Vector3 endPoint = lineRenderer.transform.position + direction * MAX_LASER_DISTANCE;
			// Outward points from the ring centre to this beam's origin; with a bloom of 2.5, the
			// unobstructed endpoint moves 2.5 units away from the centre, which fans the beams
			// apart.
			Vector3 outward = (lineRenderer.transform.position - m_LineRenderersParent.position).normalized;
			endPoint += outward * m_BloomAmount;
			// The direction is recomputed so the raycast follows the bloomed path, not the
			// straight line to the focal point.
			direction = (endPoint - lineRenderer.transform.position).normalized;
			RaycastHit hitInfo;
			if (Physics.Raycast(lineRenderer.transform.position, direction, out hitInfo, MAX_LASER_DISTANCE, m_LayerMask))
			{
				endPoint = lineRenderer.transform.position + direction * hitInfo.distance;
			}
			// Points are spaced evenly from the origin; with 4 points and a 20 unit beam they sit
			// at 0, 6.67, 13.33 and 20, so the last point lands on the endpoint.
			for (int j = 0; j < lineRenderer.positionCount; j++)
			{
				Vector3 position = lineRenderer.transform.position + direction * ((endPoint - lineRenderer.transform.position).magnitude / (float)Mathf.Max(1, lineRenderer.positionCount - 1) * (float)j);
				lineRenderer.SetPosition(j, position);
			}
		}
	}

	public override void OnTapped()
	{
		base.OnTapped();
		if (m_IsActive)
		{
			StopSequences();
		}
		else
		{
			StartSequences();
		}
		// Flipped after starting or stopping, so Update begins or stops drawing from the next
		// frame.
		m_IsActive = !m_IsActive;
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		Vector3 position = Vector3.zero;
		for (int i = 0; i < m_LineRenderers.Count; i++)
		{
			// The radius is the distance from the ring centre to the radius anchor; with 4 beams
			// the angles are 0, 90, 180 and 270 degrees.
			float radius = (m_LineRendererRadiusAnchor.position - m_LineRenderersParent.position).magnitude;
			float angle = Mathf.PI / 180f * (360f / (float)m_LineRenderers.Count * (float)i);
			// Resetting to the centre first makes the cos and sin offsets relative to the ring
			// centre, with z kept at the centre's depth.
			m_LineRenderers[i].transform.position = m_LineRenderersParent.position;
			position.x = m_LineRenderers[i].transform.position.x + Mathf.Cos(angle) * radius;
			position.y = m_LineRenderers[i].transform.position.y + Mathf.Sin(angle) * radius;
			position.z = m_LineRenderersParent.position.z;
			m_LineRenderers[i].transform.position = position;
		}
	}

	protected void StartSequences()
	{
		EnableLasers(true);
		m_CurrentSequenceIndex = 0;
		// Always restarts at the first sequence, so the list needs at least one entry or this
		// index throws.
		RunSequence(m_LaserSequences[m_CurrentSequenceIndex]);
	}

	protected void StopSequences()
	{
		EnableLasers(false);
		KillTweeners();
	}

	protected void RunSequence(LaserSequenceData sequenceData)
	{
		// A completing kill runs pending callbacks, so the previous step's tweens finish before
		// this step's tweens start.
		KillTweeners();
		m_CurrentSequenceData = sequenceData;
		if (sequenceData.m_Rotate)
		{
			StartRotationSequence();
		}
		// When m_Rotate is also set, the call in this switch replaces the rotation just started,
		// because each start kills the current rotation tween first.
		switch (sequenceData.m_RotationSequence)
		{
		case eRotationSequence.Full_Rotation:
			StartRotationSequence();
			break;
		case eRotationSequence.Oscillate:
			StartOscillationSequence();
			break;
		}
		switch (sequenceData.m_BloomSequence)
		{
		case eBloomSequence.OpenClose:
			StartBloomSequence();
			break;
		}
		switch (sequenceData.m_FocalPointSequence)
		{
		case eFocalPointSequence.VerticalFan:
			StartFanSequence();
			break;
		}
		// The timer uses the same duration as the tweens, so the next step begins as these end.
		m_SequenceTimer.Start(sequenceData.m_Duration);
	}

	protected void StartRotationSequence()
	{
		if (m_RotationTweener != null)
		{
			m_RotationTweener.Kill(true);
		}
		// Turns the beam parent by a relative 360 degrees on Z over the whole step, at constant
		// speed.
		m_RotationTweener = m_LineRenderersParent.DOLocalRotate(m_FullZRotation, m_CurrentSequenceData.m_Duration, RotateMode.Fast).SetRelative().SetEase(Ease.Linear);
		m_FullZRotation *= -1f;
	}

	protected void StartOscillationSequence()
	{
		if (m_RotationTweener != null)
		{
			m_RotationTweener.Kill(true);
		}
		// Three chained legs: with m_FullZRotation at +360 they turn +60, then -240, then +60
		// degrees, taking 1/6, 4/6 and 1/6 of the step. A 5 second step gives legs of about 0.83,
		// 3.33 and 0.83 seconds. Each leg stores itself in m_RotationTweener so it can be killed.
		m_RotationTweener = m_LineRenderersParent.DOLocalRotate(m_FullZRotation / 6f, m_CurrentSequenceData.m_Duration / 6f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear).OnComplete(delegate
		{
			m_FullZRotation *= -1f;
			m_RotationTweener = m_LineRenderersParent.DOLocalRotate(m_FullZRotation / 6f * 4f, m_CurrentSequenceData.m_Duration / 6f * 4f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear)
				.OnComplete(delegate
				{
					m_FullZRotation *= -1f;
					m_RotationTweener = m_LineRenderersParent.DOLocalRotate(m_FullZRotation / 6f, m_CurrentSequenceData.m_Duration / 6f, RotateMode.Fast).SetRelative().SetEase(Ease.Linear);
					// Flips the sign once more after the last step, so the next oscillation starts the
					// other way.
					m_FullZRotation *= -1f;
				});
		});
	}

	protected void StopRotationSequence()
	{
		if (m_RotationTweener != null)
		{
			CompleteAndKill(ref m_RotationTweener);
		}
	}

	protected void StartBloomSequence()
	{
		if (m_BloomTweener != null)
		{
			m_BloomTweener.Kill(true);
		}
		m_BloomAmount = 0f;
		// Ramps the bloom from 0 to 2.5 over half the step, then the yoyo loop brings it back to 0
		// over the other half.
		m_BloomTweener = DOTween.To(() => m_BloomAmount, delegate(float x)
		{
			m_BloomAmount = x;
		}, MAX_BLOOM_AMOUNT, m_CurrentSequenceData.m_Duration / 2f).SetLoops(2, LoopType.Yoyo);
	}

	protected void StartFanSequence()
	{
		if (m_FocalPointTweener != null)
		{
			m_FocalPointTweener.Kill(true);
		}
		// Moves the focal anchor up 0.75, down 1.5 and up 0.75 over a quarter, a half and a
		// quarter of the step, so it ends where it began while the beams aimed at it sweep
		// vertically.
		m_FocalPointTweener = m_FocalPointAnchor.DOMoveY(0.75f, m_CurrentSequenceData.m_Duration / 4f).SetRelative().OnComplete(delegate
		{
			m_FocalPointTweener = m_FocalPointAnchor.DOMoveY(-MAX_FAN_HEIGHT, m_CurrentSequenceData.m_Duration / 2f).SetRelative().OnComplete(delegate
			{
				m_FocalPointTweener = m_FocalPointAnchor.DOMoveY(0.75f, m_CurrentSequenceData.m_Duration / 4f).SetRelative();
			});
		});
	}

	protected void OnSequenceTimerComplete()
	{
		// Wraps around; with three sequences the order is 0, 1, 2, 0.
		m_CurrentSequenceIndex = (m_CurrentSequenceIndex + 1) % m_LaserSequences.Count;
		RunSequence(m_LaserSequences[m_CurrentSequenceIndex]);
	}

	protected void EnableLasers(bool enable)
	{
		for (int i = 0; i < m_LineRenderers.Count; i++)
		{
			m_LineRenderers[i].gameObject.SetActive(enable);
		}
	}

	protected void KillTweeners()
	{
		if (m_RotationTweener != null)
		{
			CompleteAndKill(ref m_RotationTweener);
		}
		if (m_FocalPointTweener != null)
		{
			CompleteAndKill(ref m_FocalPointTweener);
		}
		if (m_BloomTweener != null)
		{
			// The bloom tween chains nothing, so one completing kill is enough.
			m_BloomTweener.Kill(true);
		}
	}

	/// <summary>
	/// Completes a tween and any tween its callbacks chain into the same field, then kills it.
	/// </summary>
	private static void CompleteAndKill(ref Tweener tweener)
	{
		Tweener killed = null;
		while (tweener != null && tweener != killed)
		{
			killed = tweener;
			killed.Kill(true);
		}
	}
}
