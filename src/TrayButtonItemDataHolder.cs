/*
 * Item holder that wraps a UI button. Initialize subscribes TriggerAction to the button's fire
 * event, and TriggerAction invokes whatever tap handlers were added. OnDestroy drops the handlers
 * and unsubscribes.
 */
using System;
using UnityEngine;

public class TrayButtonItemDataHolder : ItemDataHolder
{
    [SerializeField]
    protected UIButton m_TrayButton;

    protected Action m_OnTrayButtonTapped;

    //####################### PROTECTED METHODS ##########################//
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_OnTrayButtonTapped = null;
        m_TrayButton.ButtonFiredResponse -= TriggerAction;
    }

    public override void Initialize(bool checkForLocks)
    {
        base.Initialize(checkForLocks);

        m_TrayButton.ButtonFiredResponse += TriggerAction;
    }

    //####################### PUBLIC METHODS #########################//
    public void AddOnTrayButtonTappedAction(Action action)
    {
        if (action != null)
        {
            // Removing first stops repeated adds of the same handler from stacking.
            m_OnTrayButtonTapped -= action;
            m_OnTrayButtonTapped += action;
        }
    }

    public void RemoveOnTrayButtonTappedAction(Action action)
    {
        if (action != null)
        {
            m_OnTrayButtonTapped -= action;
        }
    }

    /// <summary>
    /// Drops every handler at once, unlike RemoveOnTrayButtonTappedAction.
    /// </summary>
    public void ClearAction()
    {
        m_OnTrayButtonTapped = null;
    }

    public void SetButtonSprites(string buttonUpName, string buttonDownName)
    {
        // The visible sprite starts as the up sprite, so the button matches its unpressed state.
        VisualSprite.CurrentSprite = buttonUpName;
        m_TrayButton.m_ButtonUpSpriteName = buttonUpName;
        m_TrayButton.m_ButtonDownSpriteName = buttonDownName;
    }

    //####################### PROTECTED METHODS #########################//
    protected void TriggerAction()
    {
        // Does nothing when no handler is registered.
        if (m_OnTrayButtonTapped != null)
        {
            m_OnTrayButtonTapped();
        }
    }
}
