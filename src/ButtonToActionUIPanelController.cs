/*
 * Runs configured panel show, hide or toggle actions when a mapped button fires. Initialize
 * registers this observer on every mapped button, and OnNotify passes ButtonFire notifications to
 * OnButtonFire, which TriggerActions also calls directly. OnButtonFire looks up the button's
 * action list, caches each target panel and applies its action. While any cached panel is still
 * animating, further fires are ignored. OnDestroy unregisters the buttons and nulls the cache, so
 * the moving check reports true from then on.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonToActionUIPanelController : SubjectObserver
{
    [System.Serializable]
    protected class PanelAction
    {
        public EliteUIPanel m_Panel;
        public GameEnums.ePanelActionType m_Action;
    }

    [System.Serializable]
    protected class ButtonToPanelActions
    {
        public BaseTouchable m_Button;
        public List<PanelAction> m_PanelActions;
    }

    [SerializeField]
    protected List<ButtonToPanelActions> m_ButtonToPanelActions;

    /// <summary>
    /// Maps each action type to a panel call with false as its argument. Every m_Action value must
    /// be SHOW, HIDE or TOGGLE, because any other key makes the indexer in OnButtonFire throw.
    /// </summary>
    private Dictionary<GameEnums.ePanelActionType, System.Action<EliteUIPanel>> ActionMapping = new Dictionary<GameEnums.ePanelActionType, System.Action<EliteUIPanel>>()
    {
        {GameEnums.ePanelActionType.SHOW, p=> p.Show(false)},
        {GameEnums.ePanelActionType.HIDE, p=> p.Hide(false)},
        {GameEnums.ePanelActionType.TOGGLE, p=> p.Toggle(false)},
    };
    
    /// <summary>
    /// Holds the panels touched by the last accepted fire, and gates the next fire.
    /// </summary>
    List<EliteUIPanel> m_CurrentlyMovingPanels = new List<EliteUIPanel>();

    public void Initialize()
    {
        RegisterButtons();
    }

    public void TriggerActions(BaseTouchable button)
    {
        OnButtonFire(button);
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        UnregisterButtons();
        m_CurrentlyMovingPanels.Clear();
        m_CurrentlyMovingPanels = null;
    }

    protected void RegisterButtons()
    {
        for (int i = 0; i < m_ButtonToPanelActions.Count; i++)
        {
            m_ButtonToPanelActions[i].m_Button.RegisterObserver(this);
        }
    }

    protected void UnregisterButtons()
    {
        for (int i = 0; i < m_ButtonToPanelActions.Count; i++)
        {
            m_ButtonToPanelActions[i].m_Button.UnregisterObserver(this);
        }
    }

    protected void OnButtonFire(BaseTouchable button)
    {       
        // Example: a button that shows panel A and hides panel B fires, and both panels are
        // cached. A second fire while A is still animating does nothing.
        if (!IsAnyCachedPanelMoving())
        {
            // The old set is cleared only once none of its panels is animating, so the cache
            // always holds the panels of the last accepted fire.
            m_CurrentlyMovingPanels.Clear();
            List<PanelAction> actions = GetActions(button);
            for (int i = 0; i < actions.Count; i++)
            {
                PanelAction action = actions[i];
                m_CurrentlyMovingPanels.Add(action.m_Panel);
                ActionMapping[action.m_Action](action.m_Panel);                
            }
        }        
    }

    public bool IsAnyCachedPanelMoving()
    {
        // The cache is null only after OnDestroy, and reporting true there blocks any fire after
        // destruction.
        if (m_CurrentlyMovingPanels == null)
        {
            return true;
        }
        for (int i = 0; i < m_CurrentlyMovingPanels.Count; i++)
        {
            EliteUIPanel panel = m_CurrentlyMovingPanels[i];
            // Destroyed or unassigned panels are skipped rather than counted as moving.
            if (panel != null && panel.IsAnimating)
            {
                return true;
            }
        }
        return false;
    }

    private List<PanelAction> GetActions(BaseTouchable button)
    {
        for (int i = 0; i < m_ButtonToPanelActions.Count; i++)
        {
            ButtonToPanelActions mapping = m_ButtonToPanelActions[i];
            // A null button never matches, even against an entry whose button is unassigned.
            if (button != null && button == mapping.m_Button)
            {
                // Returns the serialized list itself, not a copy. If a button appears twice, the
                // first matching entry wins.
                return mapping.m_PanelActions;
            }
        }
        // An unmapped button gets an empty list, so OnButtonFire clears the cache and runs
        // nothing.
        return new List<PanelAction>();
    }

    public override void OnNotify(ISubject subject, object args)
    {
        base.OnNotify(subject, args);
        // Only a ButtonFire state from a touchable subject triggers actions; other states and
        // other subjects are ignored.
        if (subject is BaseTouchable
            && args is ButtonComponent.ButtonState
            && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonFire)
        {
            OnButtonFire(subject as BaseTouchable);
        }
    }
}
