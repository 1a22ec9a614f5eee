/*
 * Anchor that saves the game when a character is dropped on it and starts a loading transition
 * into the virtual mirror scene; subclasses change only the scene action.
 */
using UnityEngine;

public class VirtualMirrorCharacterAnchorComponent : BaseSceneTransitionCharacterAnchorComponent
{
    protected override string SceneAction  { get { return "GO_TO_VIRTUAL_MIRROR";  } }

    #region Anchor Methods
	public override void ForceCharacterOnMirrorExitAnchor(InteractiveObject character, int clothingChangedCount)
	{
        base.ForceCharacterOnMirrorExitAnchor(character, clothingChangedCount);
        // After the base handling, the character is taken off the anchor along with the count of
        // clothing changes.
        RemoveCharacterFromAnchor(character, clothingChangedCount);
	}
    #endregion

    protected override bool OnCharacterDropped(InteractiveObject interactiveObject)
    {
        if (base.OnCharacterDropped(interactiveObject))
        {
            // Touch input is cancelled and switched off so nothing else can be interacted with
            // during the transition.
            SingletonComponent<TouchManager>.Instance.CancelAllTouches();
            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
            GameServices.Instance.UIService.ShowDefaultPanels(false);
            interactiveObject.GetInteractiveComponent<CharacterComponent>().UpdateCharacterDataInfo(false);
            // House, elevator and character data are all saved before the scene is left.
            GameServices.Instance.HouseService.SaveWholeHouse();
            GameServices.Instance.ElevatorService.SaveContent();
            ApplicationServices.Instance.CharactersService.SaveToFile();

            m_CurrentDroppedCharacter = interactiveObject.GetInteractiveComponent<CharacterComponent>().CharacterName;
            // The scene switch waits until the loading intro has finished.
            ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone += GoToVirtualScene;
            ApplicationServices.Instance.LoadingScreenService.PlayHouseTransitionIntro(GameServices.Instance.ElevatorService.CurrentFloor, false, false, true, false);
            return true;
        }
        // A drop the base rejects returns false and changes nothing here.
        return false;
    }
}
