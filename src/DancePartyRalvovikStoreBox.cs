/*
 * After base initialization, starts the speaker's music sequence, but only for locked boxes.
 */
using UnityEngine;

public class DancePartyRalvovikStoreBox : RalvovikStoreBox
{
	[SerializeField]
	protected DanceFloorController m_DanceFloorController;
	[SerializeField]
	protected DanceFloorSpeakerController m_DanceFloorSpeakerController;

	public override void InitializeBox(bool isLocked)
	{
		base.InitializeBox(isLocked);

		if (isLocked)
		{
			m_DanceFloorSpeakerController.StartMusicSequence();
		}
	}
}
