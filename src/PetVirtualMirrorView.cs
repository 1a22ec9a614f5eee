/*
 * Pet variant of the virtual mirror view. On load it records itself as the last view. On close it
 * plays a random dog or cat cue, but only if clothing or hair color changed. On entry it schedules
 * the tray, slider and close-button reveal on the shared transition sequence.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PetVirtualMirrorView : VirtualMirrorView
{
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so PlayAnimalSFX picks index 0 or 1
	/// from each two-entry list.
	/// </summary>
	public static readonly List<string> DOG_VIRTUAL_MIRROR_SFX = new List<string>
	{
		"TORROFEN_MMPet_Dog_1",
		"TORROFEN_MMPet_Dog_2"
	};

	public static readonly List<string> CAT_VIRTUAL_MIRROR_SFX = new List<string>
	{
		"TORROFEN_MMPet_Cat_1",
		"TORROFEN_MMPet_Cat_2"
	};

	protected override string IPAD_LAYOUT_PREFAB_PATH => "Prefabs/Gameplay/RalvovikBedroom/Hotspots/PetVirtualMirrorHotspot/PetVirtualMirrorSpecificsPrefabs/PetVirtualMirrorIpadLayout";

	protected override string IPHONE_LAYOUT_PREFAB_PATH => "Prefabs/Gameplay/RalvovikBedroom/Hotspots/PetVirtualMirrorHotspot/PetVirtualMirrorSpecificsPrefabs/PetVirtualMirrorIphoneLayout";

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);
		FlowController.LastView = "PET_VIRTUAL_MIRROR";
	}

	public override void OnCloseButtonFired()
	{
		base.OnCloseButtonFired();
		// The base close handling runs first, and the sound plays only when the character
		// controller reports a change.
		if (m_CharacterController.HasChangedClothing || m_CharacterController.HasChangedHairColor)
		{
			// A character with the DOG attribute gets a dog cue, and any other character gets a
			// cat cue.
			PlayAnimalSFX(InteractiveObjectHelper.HasAttribute(m_CharacterController.Character, GameEnums.eAttributes.DOG));
		}
	}

	protected override void OnEnteringVirtualMirrorTrayAnimation()
	{
		// InsertCallback places each step at an absolute time rather than appending it. The clip
		// height starts at 0.5 s, and the three trays appear 0.25 s apart at 1.125, 1.375 and
		// 1.625 s. The slider follows at 1.875 s. The close button is shown at 1.625 s but only
		// enabled at 3.125 s.
		m_TransitionSequence.InsertCallback(0.5f, delegate
		{
			m_CharacterController.StartClipHeightTransition(CLIP_HEIGHT_TRANSITION, true);
		}).InsertCallback(1.125f, delegate
		{
			m_TrayHandler.ShowPanel(GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY);
			m_TrayHandler.UpdateSelectedItemIcons(GameEnums.eTrayType.PET_VIRTUAL_MIRROR_HEAD_ACCESSORIES_TRAY);
		}).InsertCallback(1.375f, delegate
		{
			m_TrayHandler.ShowPanel(GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY);
			m_TrayHandler.UpdateSelectedItemIcons(GameEnums.eTrayType.PET_VIRTUAL_MIRROR_NECK_ACCESSORIES_TRAY);
		})
			.InsertCallback(1.625f, delegate
			{
				m_TrayHandler.ShowPanel(GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY);
				m_TrayHandler.UpdateSelectedItemIcons(GameEnums.eTrayType.PET_VIRTUAL_MIRROR_CLOTHING_TRAY);
				m_CloseButtonPanel.Show(false, true);
				m_TrayHandler.ShowRandomButton();
			})
			.InsertCallback(1.875f, delegate
			{
				m_UIRotationSlider.ShowPanel();
			})
			.InsertCallback(3.125f, delegate
			{
				SetButtonEnabledStatus(m_CloseButton, true);
			});
	}

	private void PlayAnimalSFX(bool isDog)
	{
		// With two entries, Random.Range(0, 2) yields 0 or 1, giving each cue an equal chance.
		string cue = (isDog ? DOG_VIRTUAL_MIRROR_SFX[Random.Range(0, DOG_VIRTUAL_MIRROR_SFX.Count)] : CAT_VIRTUAL_MIRROR_SFX[Random.Range(0, CAT_VIRTUAL_MIRROR_SFX.Count)]);
		AudioManager.Instance.PlaySFX(cue, false, 0.5f, 1f);
	}
}
