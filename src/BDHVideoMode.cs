/*
 * Toggles a video-capture mode that hides the game UI: a mouse-up in a thin strip along the top of
 * the screen flips IsHidingUI, and its setter calls HideUI or ShowUI. Other code reads IsHidingUI
 * through the singleton, as CharacterReactionIconHandler does to suppress reaction icons while
 * hiding.
 */
using UnityEngine;

/// <summary>
/// Utility manager for easily taking video footage of a character
/// </summary>
public class BDHVideoMode : SingletonComponent<BDHVideoMode>
{
    [SerializeField]
    [ReadOnly]
    private bool m_IsHidingUI;

    private int m_GUICullingMask;

    #region Properties
    public bool IsHidingUI
    {
        get
        {
            return m_IsHidingUI;
        }

        set
        {
            // Only a real change runs HideUI or ShowUI, so assigning the current value again does
            // nothing.
            if ( m_IsHidingUI != value )
            {
                m_IsHidingUI = value;

                if ( value )
                {
                    HideUI();
                }
                else
                {
                    ShowUI();
                }
            }
        }
    }
#endregion

    private void OnGUI()
    {
        // The strip is one thirty-second of the screen width tall and spans the full width at the
        // top; on a 1920-wide screen it is 60 pixels.
        float rectHeight = Screen.width * 0.03125f;

        Rect rect = new Rect( 0, 0, Screen.width, rectHeight );

        Event e = Event.current;

        if ( e.type == EventType.MouseUp && rect.Contains( e.mousePosition ) )
        {
            // Consuming the event stops other OnGUI code from also reacting to the same click.
            e.Use();
            IsHidingUI = !IsHidingUI;
        }
    }

    /// <summary>
    /// Hides all UI
    /// </summary>
    private void HideUI()
    {
        InformationNode.HideOtherNodes( null, 0f );

        if ( !GameServices.IsInstanceNull )
        {
            GameServices.Instance.UIService.HideAllPanels( false );
            GameServices.Instance.UIService.HideMoreApps();

            // Clears the wish for every value of eCharacters.
            foreach ( GameEnums.eCharacters character in System.Enum.GetValues( typeof( GameEnums.eCharacters ) ) )
            {
                GameServices.Instance.WishManagerService.ForceClearWish( character );
            }
        }
    }

    /// <summary>
    /// Shows all UI again
    /// </summary>
    private void ShowUI()
    {
        InformationNode.ShowOtherNodes( null, 0f );

        if ( !GameServices.IsInstanceNull )
        {
            GameServices.Instance.UIService.ShowDefaultPanels( false );
            GameServices.Instance.UIService.RestartMoreApps();
        }
    }
}
