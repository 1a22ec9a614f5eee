using UnityEngine;
using System;

#if UNITY_ANDROID
#endif

/// <summary>
/// Service class for keeping track of how the Andriod device back button
/// press should be handled for various different game states. It will
/// be automatically handled in most cases with some special cases handled
/// below (ex: Dressing Room)
/// </summary>
public class AndroidBackButtonService : MonoBehaviour {

   public enum eBackButtonType
   {
      DEFAULT = 0,
      STORE,
      MAIN_MENU,
      PAYOFF_SEQUENCE,
      HAIR_SALON,
      DISABLED,
      GENERIC_OBJECT_POPUP,
      SCENE_POPUP
   }
   private eBackButtonType m_BackButtonType;

   //Save the onBackButtonTriggered action here
   private Action m_OnBackButtonTriggered;

   public void Init(){
      SetBackButtonType(eBackButtonType.DEFAULT);
      FlowManager.Instance.OnBackButtonPressed = ApplicationServices.Instance.AndroidBackButtonService.OnBackButtonTriggered;
   }


   public void SetBackButtonType(eBackButtonType backButtonType, Action onBackButtonTriggered = null)
   {
      m_BackButtonType = backButtonType;
      m_OnBackButtonTriggered = onBackButtonTriggered;
   }

   /// <summary>
   /// Custom Android application back button handler.
   /// The current behavior will close all open trays, if there are no open
   /// trays or other panels, it will close the current scene.
   /// Special cases are handled based off of which scene is open.
   /// </summary>
   private void OnBackButtonTriggered()
   {
      switch( m_BackButtonType )
      {
         case eBackButtonType.DEFAULT:
            bool handledBackButtonCloseAction = false;
            if( IsUIInValidBackState() )
            {
               if( GameServices.Instance.UIService.TrayHandler.CurrentTray != null || IsPhonePanelShowing() )
               {
                  GameServices.Instance.UIService.ShowDefaultPanels( false );
                  handledBackButtonCloseAction = true;
               }
            }
            if( !handledBackButtonCloseAction && IsSceneInValidState() )
            {
               if( FlowManager.Instance.CurrentView.name == "VirtualMirrorScene" ||
                   FlowManager.Instance.CurrentView.name == "PetVirtualMirrorScene" )
               {
                  VirtualMirrorView view = FlowManager.Instance.CurrentView as VirtualMirrorView;
                  if( view != null )
                  {
                     view.OnCloseButtonFired();
                  }
               }
               else if( FlowManager.Instance.CurrentView.name == "GameScene" )
               {
                  GameSceneView view = FlowManager.Instance.CurrentView as GameSceneView;
                  if( view != null )
                  {
                     view.TriggerHomeAction();
                  }
               }
               else if( FlowManager.Instance.CurrentView.Key == "RESTOCKING_POPUP" )
               {
                  FlowManager.Instance.TriggerAction( "CLOSE" );
               }
            }
            break;

         case eBackButtonType.STORE:
            if( IsSceneInValidState() )
            {
               if( FlowManager.Instance.CurrentView.name == "Store" ||
                  FlowManager.Instance.CurrentView.name == "SinglePackStore" )
               {
                  BaseRalvovikStoreView view = FlowManager.Instance.CurrentView as BaseRalvovikStoreView;
                  if( view != null )
                  {
                     if( !view.IsInPayoffAnimation )
                     {
                        view.StartTriggeringStoreClose();
                     }
                  }
               }
            }
            break;

         case eBackButtonType.MAIN_MENU:
            if( IsSceneInValidState() )
            {
               if( FlowManager.Instance.CurrentView.name == "MainMenu" )
               {
                  ShowExitMessage();
               }
            }
            break;

         case eBackButtonType.PAYOFF_SEQUENCE:
            break;

         case eBackButtonType.HAIR_SALON:
            if( IsSceneInValidState() )
            {
               if( FlowManager.Instance.CurrentView.name == "HairStylingScene" )
               { 
                  HairStylingView view = FlowManager.Instance.CurrentView as HairStylingView;
                  if( view != null )
                  {
                     view.OnCloseButtonFired();
                  }
               }
            }
            break;

         case eBackButtonType.GENERIC_OBJECT_POPUP:
            if( m_OnBackButtonTriggered != null )
            {
               m_OnBackButtonTriggered();
               m_OnBackButtonTriggered = null;
            }
            break;

         case eBackButtonType.SCENE_POPUP:
            if( IsSceneInValidState() )
            {
               if( FlowManager.Instance.CurrentView.name == "EasterUpsellPopup" )
               { 
                  EasterUpsellPopupView view = FlowManager.Instance.CurrentView as EasterUpsellPopupView;
                  if( view != null )
                  {
                     view.OnCloseButtonFired();
                  }
               }
            }
            if( IsSceneInValidState() )
            {
               if( FlowManager.Instance.CurrentView.name == "ConfirmationPopup" )
               { 
                  ConfirmationPopupView view = FlowManager.Instance.CurrentView as ConfirmationPopupView;
                  if( view != null )
                  {
                     view.OnPopupClosed();
                  }
               }
            }
            break;
      }
   }

   /// <summary>
   /// Displays a messagebox with the option for the user to exit the game.
   /// </summary>
   private void ShowExitMessage()
   {
      string title = LocalizationManager.Instance.GetLocalizedString( "EXIT_GAME_QUESTION" );
      string confirmButton = LocalizationManager.Instance.GetLocalizedString( "EXIT_GAME_EXIT" );
      string cancelButton = LocalizationManager.Instance.GetLocalizedString( "EXIT_GAME_STAY" );
      GenericFunctions.ShowMessageBox( title, false, true, ExitToHomeScreen, cancelButton, confirmButton );
   }

   private void ExitToHomeScreen()
   {
      GenericFunctions.TriggerCloseFlowAction();
      FlowManager.Instance.ExitToHomeScreen();
   }

   private bool IsUIInValidBackState()
   {
      return GameServices.Instance != null &&
            GameServices.Instance.UIService != null &&
            GameServices.Instance.UIService.TrayHandler != null;
   }

   private bool IsSceneInValidState()
   {
      return FlowManager.Instance.CurrentView != null;
   }

   private bool IsPhonePanelShowing()
   {
      return GameServices.Instance.UIService.TrayHandler.PhonePanel.IsAnimating ||
             !GameServices.Instance.UIService.TrayHandler.PhonePanel.IsHidden;
   }
}
