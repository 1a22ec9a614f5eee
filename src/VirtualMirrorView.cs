/*
 * Disables the close button when the view loads and enables it again by whichever comes first: a
 * 5-second timer ticked from Update, or the last callback of the entry tray animation. Entering
 * the mirror extends the base transition sequence with timed callbacks. These start the clip
 * height transition, then show each pair of regular and Ken clothing trays, the close button
 * panel, the random button and the rotation slider. OnDestroy and the timer's own callback both
 * detach and drop the timer, which is why every use of it checks for null.
 */
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Top level controller class for the virtual mirror.
/// </summary>
public class VirtualMirrorView : BaseVirtualView
{
   /// <summary>
   /// Seconds after OnViewLoaded at which the close button is enabled if the entry sequence has not
   /// already done so.
   /// </summary>
   private const float CLOSE_BUTTON_ACTIVATION_TIME = 5f;
   /// <summary>
   /// Non-looping, so it fires once, and it only advances when Update calls its Update method.
   /// </summary>
   private Timer m_CloseButtonActivationTimer = new Timer( CLOSE_BUTTON_ACTIVATION_TIME, loop:false );

   protected override string IPAD_LAYOUT_PREFAB_PATH
   {
      get { return "Prefabs/Gameplay/BarbieBedroom/Hotspots/VirtualMirrorHotspot/VirtualMirrorSpecificsPrefabs/VirtualMirrorIpadLayout"; }
   }
   protected override string IPHONE_LAYOUT_PREFAB_PATH
   {
      get { return "Prefabs/Gameplay/BarbieBedroom/Hotspots/VirtualMirrorHotspot/VirtualMirrorSpecificsPrefabs/VirtualMirrorIphoneLayout"; }
   }

   //--------------------------------------------------------------------------
   //  Behaviour
   //--------------------------------------------------------------------------
   protected void Update()
   {
      // Null once the timer has finished its work or the view is being destroyed.
      if( m_CloseButtonActivationTimer != null )
      {
         m_CloseButtonActivationTimer.Update();
      }
   }

   protected override void OnDestroy()
   {
      base.OnDestroy();
      if( m_CloseButtonActivationTimer != null )
      {
         // Detaches the callback before dropping the timer, so the timer no longer refers back to
         // this view.
         m_CloseButtonActivationTimer.m_OnDone = null;
         m_CloseButtonActivationTimer = null;
      }
   }

   /// <summary>
   /// Override of the base class OnViewLoaded method.
   /// Disables the close button and starts the timer that enables it again.
   /// </summary>
   /// <param name="parameters">parameters passed to the view</param>
   public override void OnViewLoaded( Dictionary< string, object > parameters )
   {
      base.OnViewLoaded( parameters );
      FlowController.LastView = "VIRTUAL_MIRROR";
      // The callback is assigned here rather than at field creation because OnDestroy and the done
      // handler clear it.
      m_CloseButtonActivationTimer.m_OnDone = OnCloseButtonActivationTimerDone;
      m_CloseButtonActivationTimer.Start();
      SetButtonEnabledStatus( m_CloseButton, false );
   }

   /// <summary>
   ///Base class OnEnteringVirtualMirror override
   ///Animates the trays into their positions when entering the virtual mirror.
   /// </summary>
   protected override void OnEnteringVirtualMirror()
   {
      base.OnEnteringVirtualMirror();
      OnEnteringVirtualMirrorTrayAnimation();
   }

   protected virtual void OnEnteringVirtualMirrorTrayAnimation()
   {
      // Offsets are absolute positions in the sequence, not delays between steps. They run at 0.5,
      // 1.125, 1.375, 1.625, 1.875 (twice) and 3.125 seconds.
      m_TransitionSequence.InsertCallback( 0.5f, () =>
            {
               m_CharacterController.StartClipHeightTransition( CLIP_HEIGHT_TRANSITION, true );
            } )
            .InsertCallback( 1.125f, () =>
            {
               // Each step shows a tray and its Ken counterpart, refreshing each one's selected
               // item icons right after showing it.
               m_TrayHandler.ShowPanel( GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY );
               m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY );
               m_TrayHandler.ShowPanel( GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY );
               m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY );
            } )
            .InsertCallback( 1.375f, () =>
            {
               m_TrayHandler.ShowPanel( GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY );
               m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY );
               m_TrayHandler.ShowPanel( GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY );
               m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY );
            } )
            .InsertCallback( 1.625f, () =>
            {
               m_TrayHandler.ShowPanel( GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY );
               m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY );
               m_TrayHandler.ShowPanel( GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY );
               m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY );
            } )
            .InsertCallback( 1.875f, () =>
            {
               m_TrayHandler.ShowPanel( GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY );
               m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY );
               m_TrayHandler.ShowPanel( GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY );
               m_TrayHandler.UpdateSelectedItemIcons( GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY );
               m_CloseButtonPanel.Show( false, true );
               m_TrayHandler.ShowRandomButton();
            } )
            .InsertCallback( 1.875f, () =>
            {
               m_UIRotationSlider.ShowPanel();
            } )
            .InsertCallback( 3.125f, () =>
            {
               // At 3.125 s this usually beats the 5 s timer, in which case the timer's handler
               // finds the button enabled and does nothing.
               SetButtonEnabledStatus( m_CloseButton, true );
            } );
   }
   private void OnCloseButtonActivationTimerDone()
   {
      // Skips everything if the sequence already enabled the button. Otherwise it enables the
      // button and discards the timer so Update stops ticking it.
      if( !m_CloseButton.m_IsEnabled && m_CloseButtonActivationTimer != null )
      {
         SetButtonEnabledStatus( m_CloseButton, true );
         m_CloseButtonActivationTimer.m_OnDone = null;
         m_CloseButtonActivationTimer = null;
      }
   }
}
