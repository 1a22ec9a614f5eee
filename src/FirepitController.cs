/*
 * Links a firepit's left sliding door to its transformation component: opening the door starts the
 * firepit, a non-snapping close stops it, and the firepit timer finishing closes both doors. Init
 * must be called to wire these events.
 */
using UnityEngine;

public class FirepitController : MonoBehaviour
{
	[SerializeField]
	protected TapSlideOpenComponent m_LeftDoorComponent;

	[SerializeField]
	protected TapSlideOpenComponent m_RightDoorComponent;

	[SerializeField]
	protected GardenFirePitTransformationComponent m_FirepitTransformationComponent;

	protected void OnDestroy()
	{
		m_LeftDoorComponent.m_OnOpened -= OnFirepitOpen;
		m_LeftDoorComponent.m_OnCloseStarted -= OnFirepitClosing;
	}

	public void Init()
	{
		m_LeftDoorComponent.m_OnOpened += OnFirepitOpen;
		m_LeftDoorComponent.m_OnCloseStarted += OnFirepitClosing;
		m_FirepitTransformationComponent.FirepitTimer.m_OnTimerDone += OnFirepitTimerOver;
	}

	protected void OnFirepitOpen()
	{
		m_FirepitTransformationComponent.StartFirepit();
	}

	protected void OnFirepitClosing(bool isSnapping)
	{
		// Snapping closes leave the firepit running.
		if (!isSnapping)
		{
			m_FirepitTransformationComponent.StopFirepit();
		}
	}

	protected void OnFirepitTimerOver(Timer timer)
	{
		m_LeftDoorComponent.Close();
		m_RightDoorComponent.Close();
	}
}
