/*
 * Base behaviour for the showcase house modes. Initialize stores the house and an optional touch
 * handler. EnableMode makes this mode the house's current one and hides the main menu UI.
 * DisableMode only clears the enabled flag.
 */
using UnityEngine;

public class ShowcaseMode : MonoBehaviour
{
    #region Properties
    public bool UpdateMainMenuTransparency { get { return m_UpdateRoomTransparency; } }

    protected bool m_IsEnabled = false;

    protected ShowcaseHouse m_ShowcaseHouse;
    protected UITouchHandler m_UITouchHandler;

    protected bool m_UpdateRoomTransparency = true;

    #endregion

    #region Public Methods

    public virtual void Initialize(ShowcaseHouse showcaseHouse, UITouchHandler touchHandler = null)
    {
        m_ShowcaseHouse = showcaseHouse;
        m_UITouchHandler = touchHandler;
    }

    /// <summary>
    /// Enable main mechanic of the showcase mode 
    /// </summary>
    public virtual void EnableMode(bool snap = false)
    {
        // Subclasses call this first and may show UI afterwards, as ShowcaseIdleMode.EnableMode
        // does with ShowAllUI.
        m_ShowcaseHouse.CurrentShowcaseMode = this;
        m_IsEnabled = true;
        m_ShowcaseHouse.MainMenuView.HideAllUI();
    }

    public virtual void DisableMode()
    {
        m_IsEnabled = false;
    }

    public virtual void OnRoomTapped(ShowcaseRoom roomTapped)
    {
    }

    #endregion
}
