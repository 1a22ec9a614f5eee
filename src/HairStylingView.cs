/*
 * Specializes the virtual mirror for hair styling. It supplies the tablet and phone layout paths,
 * a shorter payoff wait for KEN, and a timed reveal of accessory, hair and color trays once the
 * entry transition ends. On leaving, it sends the player to the bathroom room with a change count
 * that includes both clothing and color changes. It also resets the Android back button when the
 * view closes.
 */
using TelraTia.UnityIAP.Products;
using DG.Tweening;
using System.Collections.Generic;
/// <summary>
/// Extends all the pre-existing functionality in order to allow for changing of parts and colors of the character
/// </summary>
public class HairStylingView : BaseVirtualView
{
	/// <summary>
	/// The base close handler waits 2.5 seconds times this value, so for KEN the wait becomes 2.5 ×
	/// 0.75 = 1.875 seconds instead of 5 with the base multiplier of 2.
	/// </summary>
	protected override float KEN_ANIMATION_TIME_MULTIPLIER { get { return FOURTH_TRAY_SHOW_TIME; } }
	// Layout used on tablets
	protected override string IPAD_LAYOUT_PREFAB_PATH
	{
		get { return "Prefabs/Gameplay/RalvovikBedroom/Hotspots/HairStyling/HairStylingScenePrefabs/HairStylingIpadLayout"; }
	}

	// Layout used on phones
	protected override string IPHONE_LAYOUT_PREFAB_PATH
	{
		get { return "Prefabs/Gameplay/RalvovikBedroom/Hotspots/HairStyling/HairStylingScenePrefabs/HairStylingIphoneLayout"; }
	}

	public override void OnViewLoaded( Dictionary<string, object> parameters )
	{
		base.OnViewLoaded( parameters );

		// Runs after the base load has already chosen the character and built the layout; it then
		// records this view and switches the back button to the hair salon mode.
		FlowController.LastView = "HAIR_STYLING";
		ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType( AndroidBackButtonService.eBackButtonType.HAIR_SALON );
	}

	public override void OnCloseButtonFired()
	{
		// The base handler hides the panels and schedules the exit after any payoff delay; the
		// character is turned forward as soon as that handler returns.
		base.OnCloseButtonFired();

		m_CharacterController.RotateCharacterForward();
	}

	protected override void OnEnteringVirtualMirror()
	{
		// The base call creates m_TransitionSequence, so it must run first; otherwise the
		// callbacks below would be inserted into a null sequence.
		base.OnEnteringVirtualMirror();

		// With SECOND_TRAY_SHOW_TIME at 0.25, the reveal runs at 0.5 s (clip-height rise), 1.125 s
		// (accessory trays), 1.375 s (hair trays for every listed character), 1.625 s (main color)
		// and 1.875 s (secondary color, close button, random button and slider together).
		m_TransitionSequence
			.InsertCallback( SECOND_TRAY_SHOW_TIME * 2, delegate ()
			{
				m_CharacterController.StartClipHeightTransition( CLIP_HEIGHT_TRANSITION, true );
			} )
			.InsertCallback( SECOND_TRAY_SHOW_TIME * 3 + 0.375f, delegate ()
			{
				// Every ShowPanel here is paired with UpdateSelectedItemIcons for the same tray
				// type, so a tray added to this list needs both calls.
				m_TrayHandler.ShowPanel( GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY );

				m_TrayHandler.ShowPanel( GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY );
			} )
			.InsertCallback( SECOND_TRAY_SHOW_TIME * 3 + 0.625f, delegate ()
			{
				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY );

				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY );

				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY );

				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY );

				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY );

				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY );

				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY );

				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY );

				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY );
			} )
			.InsertCallback( SECOND_TRAY_SHOW_TIME * 3 + 0.875f, delegate ()
			{
				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY );
			} )
			.InsertCallback( SECOND_TRAY_SHOW_TIME * 3 + 1.125f, delegate ()
			{
				m_TrayHandler.ShowPanel( GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY );
				m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY );
			} )
			.InsertCallback( SECOND_TRAY_SHOW_TIME * 3 + 1.125f, delegate ()
			{
				m_CloseButtonPanel.Show( false, true );
				m_TrayHandler.ShowRandomButton();
			} )
			.InsertCallback( SECOND_TRAY_SHOW_TIME * 3 + 1.125f, delegate ()
			{
				// The slider is shown as last because this is when the transition animation is finished.
				m_UIRotationSlider.ShowPanel();
			} );
	}

	protected override void GoToGameScene()
	{
		// Unsubscribing first keeps a later intro-done event from triggering this transition
		// again.
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingIntroDone -= GoToGameScene;

		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// Unlike the base version, which loads the bedroom room, this returns to the bathroom.
		parameters.Add( "ROOM_ID_TO_LOAD_KEY", "RoomBathroom" );
		// The following information is only needed for the achievement check
		parameters.Add( "CHARACTER_KEY", m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterName );
		// The reported count includes color changes; for example, 2 clothing changes and 1 color
		// change report 3.
		parameters.Add( "CHARACTER_CLOTHES_CHANGE_COUNT", m_CharacterController.GetChangedClothesCount() + m_CharacterController.GetChangedColorCount() );

		// On LOW or MID loading tiers the buffer scene loads first, and NEXT_ACTION tells it to
		// continue to the game scene.
		if( ShouldGoToBufferScene() )
		{
			parameters["NEXT_ACTION"] = "GO_TO_GAME_SCENE";
			FlowManager.Instance.TriggerAction( "GO_TO_BUFFER", parameters, null, UnityEngine.SceneManagement.LoadSceneMode.Additive );
		}
		else
		{
			FlowManager.Instance.TriggerAction( "GO_TO_GAME_SCENE", parameters, null, UnityEngine.SceneManagement.LoadSceneMode.Additive );
		}
		// The character is destroyed only after the flow action is triggered, because the
		// parameters above still read its name.
		m_CharacterController.Character.StartDestruction( false );
	}

	/// <summary>
	/// OverRiden the close view so we don't handle closing the back button from here
	/// </summary>
	/// <param name="parameters"></param>
	public override void CloseView( Dictionary<string, object> parameters )
	{
		base.CloseView( parameters );
		// Runs after the base close so the back button ends in the default mode.
		ApplicationServices.Instance.AndroidBackButtonService.SetBackButtonType( AndroidBackButtonService.eBackButtonType.DEFAULT );
	}


}
