using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used to handle the Control the sequencing of Spotlights
/// for the Dance Floor.
/// 
/// Has four different types to control the number of spotlights
/// moving at a time.
/// </summary>
public class DanceFloorSpotlightPathController : MonoBehaviour
{
	private enum ePathType
	{
		NONE,
		NORMAL,
		IDLE_NORMAL,
		ALTERNATE,
		IDLE_ALTERNATE
	}

	/// <summary>
	/// Every phase of the spotlight cycle, moving or idle, lasts this many seconds.
	/// </summary>
	private const float PATH_DURATION = 5.0f;

	#region Components

	[Header("DFSPC - Components")]
	[SerializeField]
	private List<StageSpotlight> m_Spotlights = new List<StageSpotlight>();
	[SerializeField]
	private List<BezierPath> m_NormalBezierPaths = new List<BezierPath>();
	[SerializeField]
	private List<BezierPath> m_AlternateBezierPaths = new List<BezierPath>();
	#endregion

	private Timer m_PathChangingTimer = new Timer(PATH_DURATION, false);
	private ePathType m_CurrentPathType;

	#region Public Methods
	private void Start()
	{
		Initialize();
	}

	private void Update()
	{
		m_PathChangingTimer.Update();
	}

	private void OnDestroy()
	{
		m_PathChangingTimer.Stop();
		// Dropping the callbacks keeps the timer from calling into this destroyed component.
		m_PathChangingTimer.m_OnUpdate = null;
		m_PathChangingTimer.m_OnDone = null;
	}

	/// <summary>
	/// Use Initialize after getting this component via AddComponent.
	/// </summary>
	public void Initialize()
	{
		// Handlers are removed before being added, so a second call does not attach them
		// twice.
		m_PathChangingTimer.IsHandlingPauseManager = true;
		m_PathChangingTimer.m_OnUpdate -= OnPathChangingTimerUpdate;
		m_PathChangingTimer.m_OnUpdate += OnPathChangingTimerUpdate;
		m_PathChangingTimer.m_OnDone -= OnPathChangingTimerDone;
		m_PathChangingTimer.m_OnDone += OnPathChangingTimerDone;
	}

	/// <summary>
	/// Logic to start animating the Spotlight GameObjects.
	/// </summary>
	public void StartSequence()
	{
		m_CurrentPathType = ePathType.NORMAL;
		SetPath(m_CurrentPathType);

		m_PathChangingTimer.Start();
	}

	/// <summary>
	/// Logic to stop the animation for the spotlight GameObjects.
	/// </summary>
	public void StopSequence()
	{
		m_PathChangingTimer.Stop();
	}
	#endregion

	/// <summary>
	/// Used to set the paths of each spotlight.
	/// </summary>
	/// <param name="pathType">Path type.</param>
	private void SetPath(ePathType pathType)
	{
		switch (pathType)
		{
			case ePathType.NORMAL:

				for (var i = 0; i < m_Spotlights.Count; i++)
				{
					// Spotlight i takes path i, so both path lists need at least as many entries
					// as there are spotlights.
					m_Spotlights[i].ChangeBezierPath(m_NormalBezierPaths[i]);
				}

				break;

			case ePathType.ALTERNATE:

				for (var i = 0; i < m_Spotlights.Count; i++)
				{
                    m_Spotlights[i].ChangeBezierPath(m_AlternateBezierPaths[i]);
				}

				break;
		}
	}

	#region Timer Callbacks
	/// <summary>
	/// Set's the ratio value on the Each Spotlight every update call.
	/// </summary>
	private void OnPathChangingTimerUpdate()
	{
		// Progress from 0 to 1 across one phase. For example, 2.5 seconds spent of 5 gives 0.5.
		var ratio = m_PathChangingTimer.TimeSpent / m_PathChangingTimer.StartTime;

		// During the idle phases the ratio is not pushed, so spotlights hold where the moving
		// phase left them.
		if (m_CurrentPathType == ePathType.NORMAL
		|| m_CurrentPathType == ePathType.ALTERNATE)
		{
			for (var i = 0; i < m_Spotlights.Count; i++)
			{
				m_Spotlights[i].Ratio = ratio;
			}
		}
	}

	/// <summary>
	/// Will handle the looping effect showing different lighting effects for
	/// a while and then reverting back to the normal state, forever.
	/// </summary>
	private void OnPathChangingTimerDone()
	{
		// The cycle runs NORMAL, IDLE_NORMAL, ALTERNATE, IDLE_ALTERNATE and back. At 5 seconds a
		// phase, one round takes 20 seconds.
		switch (m_CurrentPathType)
		{
			case ePathType.NORMAL:
				m_CurrentPathType = ePathType.IDLE_NORMAL;
				break;

			case ePathType.IDLE_NORMAL:
				m_CurrentPathType = ePathType.ALTERNATE;
				break;

			case ePathType.ALTERNATE:
				m_CurrentPathType = ePathType.IDLE_ALTERNATE;
				break;

			case ePathType.IDLE_ALTERNATE:
				m_CurrentPathType = ePathType.NORMAL;
				break;
		}

		// Idle types fall through SetPath's switch, so the current paths are kept during the
		// pause.
		SetPath(m_CurrentPathType);

		m_PathChangingTimer.Restart();
	}
	#endregion
}
