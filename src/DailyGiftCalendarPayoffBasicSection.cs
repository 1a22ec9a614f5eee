/*
 * Drives one payoff section of a daily gift calendar screen: it shows and hides a panel, flies
 * reward item objects into free anchor slots, and scales a claim button in and out. Init must run
 * first so that the panel's completion callback routes into OnPanelAnimationCompleted, which
 * raises the shown or hidden action. MoveItemToAnchor counts each move it starts, and
 * OnItemMovedToAnchor counts each finished move tween, raising m_OnItemsMovedToAnchor when the two
 * counts match. CleanUp drops callbacks, anchor references and tweens, while Reset also destroys
 * placed items and returns the button and panel to a hidden starting state.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class DailyGiftCalendarPayoffBasicSection : MonoBehaviour
{
    [SerializeField]
    protected EliteUIPanel m_UIPanel;
    [SerializeField]
    protected Transform m_UIButtonContainer;
    [SerializeField]
    protected UIButton m_Button;
    [SerializeField]
    protected Transform m_ObjectContainer;
    [SerializeField]
    protected Vector3 m_ObjectContainerHintScale;
    [SerializeField]
    protected ParticleSystem m_HintParticles;
    [SerializeField]
    protected List<DailyGiftCalendarPayoffAnchor> m_DailyGiftCalendarPayoffAnchors = new List<DailyGiftCalendarPayoffAnchor>();

    /// <summary>
    /// Callbacks set by the caller. CleanUp and Reset clear all four, so they must be assigned
    /// again after either call.
    /// </summary>
    public System.Action m_OnPanelShown;
    public System.Action m_OnPanelHidden;
    public System.Action m_OnItemsMovedToAnchor;
    public System.Action m_OnButtonFired;

    /// <summary>
    /// m_TotalItemToMoveCount rises as each move starts and m_ItemMovedCount as each move finishes.
    /// They are compared with ==, so the items-moved action fires when the finished count reaches
    /// the started count.
    /// </summary>
    protected int m_ItemMovedCount;
    protected int m_TotalItemToMoveCount;

    /// <summary>
    /// Kept so that a new button scale animation can kill the previous one rather than leaving two
    /// tweens driving the container scale.
    /// </summary>
    protected Tweener m_ButtonScaleTweener;

    /// <summary>
    /// m_HintTweener scales the object container and m_HintButtonTweener pulses the button during a
    /// hint.
    /// </summary>
    protected Tweener m_HintTweener;
    protected Tweener m_HintButtonTweener;

    /// <summary>
    /// Releases callbacks, anchor references and tweens when the component is destroyed.
    /// </summary>
    protected virtual void OnDestroy()
    {
        CleanUp();
    }

    public virtual void Init()
    {
        // The button container starts at zero scale. SetButtonEnable without animation then
        // disables the button and unhooks the fire handler, leaving the scale untouched.
        m_UIButtonContainer.transform.localScale = Vector3.zero;
        SetButtonEnable(false, false);

        // Without this hookup, m_OnPanelShown and m_OnPanelHidden are never raised.
        m_UIPanel.OnCompleteCallback = OnPanelAnimationCompleted;
    }

    public virtual void CleanUp()
    {
        m_OnPanelShown = null;
        m_OnPanelHidden = null;
        m_OnItemsMovedToAnchor = null;
        m_OnButtonFired = null;

        // CleanUp only forgets each anchor's item reference and does not destroy the item object,
        // unlike Reset.
        for(int i = 0; i < m_DailyGiftCalendarPayoffAnchors.Count; i++)
        {
            m_DailyGiftCalendarPayoffAnchors[i].CleanUp();
        }

        if(m_ButtonScaleTweener != null)
        {
            m_ButtonScaleTweener.Kill();
            m_ButtonScaleTweener = null;
        }

        if(m_HintTweener != null)
        {
            m_HintTweener.Kill();
            m_HintTweener = null;
        }

        if(m_HintButtonTweener != null)
        {
            m_HintButtonTweener.Kill();
            m_HintButtonTweener = null;
        }
    }

    /// <summary>
    /// Returns the section to its look after Init: placed items are destroyed, tweens killed, the
    /// button is upright at scale one inside a zero-scaled container, and the panel is hidden
    /// instantly.
    /// </summary>
    public virtual void Reset()
    {
        m_OnPanelShown = null;
        m_OnPanelHidden = null;
        m_OnItemsMovedToAnchor = null;
        m_OnButtonFired = null;

        for(int i = 0; i < m_DailyGiftCalendarPayoffAnchors.Count; i++)
        {
            m_DailyGiftCalendarPayoffAnchors[i].Reset();
        }

        if(m_ButtonScaleTweener != null)
        {
            m_ButtonScaleTweener.Kill();
            m_ButtonScaleTweener = null;
        }

        if(m_HintTweener != null)
        {
            m_HintTweener.Kill();
            m_HintTweener = null;
        }

        if(m_HintButtonTweener != null)
        {
            m_HintButtonTweener.Kill();
            m_HintButtonTweener = null;
        }

        m_Button.transform.localEulerAngles = Vector3.zero;
        m_Button.transform.localScale = Vector3.one;
        m_UIButtonContainer.transform.localScale = Vector3.zero;
        SetButtonEnable(false, false);

        // Cleared before the instant hide, so Init must run again to route panel completion into
        // the shown and hidden actions.
        m_UIPanel.OnCompleteCallback = null;
        m_UIPanel.Hide(0.0f, false, false);
    }

    /// <summary>
    /// snap shows the panel at once with zero duration. Otherwise the debug fast-sequence flag
    /// shortens the show to 0.15 seconds, and normal play uses the panel's own overload.
    /// </summary>
    public virtual void ShowPanel(bool snap)
    {
        if(snap)
        {
            m_UIPanel.Show(0.0f, false, false);
        }
        else
        {
            if(DailyGiftManager.IsDebugInFastSequence)
            {
                m_UIPanel.Show(0.15f, true, true);
            }
            else
            {
                m_UIPanel.Show(true, true);
            }
        }
    }

    public virtual void HidePanel(bool snap)
    {
        if(snap)
        {
            m_UIPanel.Hide(0.0f, false, false);
        }
        else
        {
            m_UIPanel.Hide(true, true);
        }
    }

    /// <summary>
    /// NONE accepts any free slot; any other value limits the search to free slots of that type.
    /// </summary>
    public virtual void MoveItemToAnchor(ItemDataHolder itemDataHolder, DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType anchorType = DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType.NONE)
    {
        // DailyReward item or a Calendar item can be null
        if(itemDataHolder == null)
        {
            return;
        }

        // Counted before the tween starts, so m_OnItemsMovedToAnchor cannot fire until this item's
        // move has also finished.
        m_TotalItemToMoveCount++;

        DailyGiftCalendarPayoffAnchor freeDailyGiftCalendarPayoffAnchor = GetDailyGiftCalendarPayoffAnchor(anchorType);

        // Marks the slot as taken so that later calls skip it.
        freeDailyGiftCalendarPayoffAnchor.ItemDataHolder = itemDataHolder;
        itemDataHolder.gameObject.SetActive(true);

        // Setting parent keeps the world position, so the local move to zero glides the item from
        // where it was onto the anchor.
        itemDataHolder.transform.parent = freeDailyGiftCalendarPayoffAnchor.Anchor;
        float moveTime = (DailyGiftManager.IsDebugInFastSequence ? 0.15f : 0.5f);
        // Only the move tween reports completion. Rotate and scale run for the same time, so all
        // three end together.
        itemDataHolder.transform.DOLocalMove(Vector3.zero, moveTime).SetEase(Ease.InOutCubic).OnComplete(() => OnItemMovedToAnchor());
        itemDataHolder.transform.DOLocalRotate(Vector3.zero, moveTime, RotateMode.Fast).SetEase(Ease.InOutCubic);
        // The target scale multiplies the item's current local scale by the anchor's local scale
        // on each axis. For example, an item at 2 with an anchor at 0.5 ends at 1. The item then
        // grows from zero up to that size.
        Vector3 itemScale = new Vector3(itemDataHolder.transform.localScale.x * freeDailyGiftCalendarPayoffAnchor.Anchor.localScale.x,
                                        itemDataHolder.transform.localScale.y * freeDailyGiftCalendarPayoffAnchor.Anchor.localScale.y,
                                        itemDataHolder.transform.localScale.z * freeDailyGiftCalendarPayoffAnchor.Anchor.localScale.z);
        itemDataHolder.transform.localScale = Vector3.zero;
        itemDataHolder.transform.DOScale(itemScale, moveTime).SetEase(Ease.InOutCubic);
    }

    /// <summary>
    /// When enabling, the handler is removed before it is added, so repeated enables do not stack
    /// duplicate subscriptions.
    /// </summary>
    public virtual void SetButtonEnable(bool isEnabled, bool playScaleAnim = true)
    {
        m_Button.SetEnabled(isEnabled);

        if(isEnabled)
        {
            m_Button.ButtonFiredResponse -= OnButtonFired;
            m_Button.ButtonFiredResponse += OnButtonFired;
        }
        else
        {
            m_Button.ButtonFiredResponse -= OnButtonFired;
        }

        // With playScaleAnim false the container scale is left as is, which Init and Reset rely on
        // after setting it themselves.
        if(playScaleAnim)
        {
            if(m_ButtonScaleTweener != null)
            {
                m_ButtonScaleTweener.Kill();
                m_ButtonScaleTweener = null;
            }

            // The container grows to one when enabled and shrinks to zero when disabled, over 0.5
            // seconds.
            m_ButtonScaleTweener = m_UIButtonContainer.DOScale((isEnabled ? Vector3.one : Vector3.zero), 0.5f).SetEase(Ease.InOutQuad);
        }
    }

    /// <summary>
    /// Restarts the hint from scale one. The container eases once to m_ObjectContainerHintScale,
    /// while the button pulses forever until StopHint or a cleanup kills it.
    /// </summary>
    public void PlayHint()
    {
        if(m_HintTweener != null)
        {
            m_HintTweener.Kill();
        }

        if(m_HintButtonTweener != null)
        {
            m_HintButtonTweener.Kill();
        }

        m_ObjectContainer.localScale = Vector3.one;
        m_Button.transform.localScale = Vector3.one;

        m_HintTweener = m_ObjectContainer.DOScale(m_ObjectContainerHintScale, 0.7f).SetEase(Ease.OutBack);
        // A loop count of -1 repeats forever. Yoyo swings the scale between 1 and 1.1 in x and y,
        // with z kept at 1.
        m_HintButtonTweener = m_Button.transform.DOScale(new Vector3(1.1f, 1.1f, 1.0f), 0.7f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);

        m_HintParticles.Play();
    }

    public void StopHint()
    {
        if(m_HintTweener != null)
        {
            m_HintTweener.Kill();
        }

        if(m_HintButtonTweener != null)
        {
            m_HintButtonTweener.Kill();
        }

        // Unlike PlayHint, nothing is reset to a start scale first: both ease back to one from
        // wherever the hint left them.
        m_HintTweener = m_ObjectContainer.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.7f).SetEase(Ease.InOutQuad);
        m_HintButtonTweener = m_Button.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.7f).SetEase(Ease.InOutQuad);

        m_HintParticles.Stop();
    }

    /// <summary>
    /// isHidden selects which action to raise; the panel argument is not read.
    /// </summary>
    protected virtual void OnPanelAnimationCompleted(bool isHidden, EliteUIPanel panel)
    {
        if(isHidden)
        {
            if(m_OnPanelHidden != null)
            {
                m_OnPanelHidden();
            }
        }
        else
        {
            if(m_OnPanelShown != null)
            {
                m_OnPanelShown();
            }
        }
    }

    /// <summary>
    /// Linear scan that returns the first anchor with no item whose type matches, or any free
    /// anchor when NONE is asked for. It returns null when no free anchor qualifies.
    /// </summary>
    protected DailyGiftCalendarPayoffAnchor GetDailyGiftCalendarPayoffAnchor(DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType anchorType)
    {
        for(int i = 0; i < m_DailyGiftCalendarPayoffAnchors.Count; i++)
        {
            if(m_DailyGiftCalendarPayoffAnchors[i].ItemDataHolder == null)
            {
                if(anchorType == DailyGiftCalendarPayoffAnchor.eDailyGiftCalendarPayoffAnchorType.NONE ||
                   anchorType == m_DailyGiftCalendarPayoffAnchors[i].DailyGiftCalendarPayoffAnchorType)
                {
                    return m_DailyGiftCalendarPayoffAnchors[i];
                }                
            }
        }

        return null;
    }

    /// <summary>
    /// Called by each finished move tween.
    /// </summary>
    protected virtual void OnItemMovedToAnchor()
    {
        m_ItemMovedCount++;

        if(m_ItemMovedCount == m_TotalItemToMoveCount)
        {
            if(m_OnItemsMovedToAnchor != null)
            {
                m_OnItemsMovedToAnchor();
            }
        }
    }

    /// <summary>
    /// Forwards the button press to the caller's action. It is only subscribed while the button is
    /// enabled.
    /// </summary>
    protected virtual void OnButtonFired()
    {
        if(m_OnButtonFired != null)
        {
            m_OnButtonFired();
        }
    }

    /// <summary>
    /// One slot: a configured type and transform, plus the item currently placed there, which is
    /// null while the slot is free.
    /// </summary>
    [Serializable]
    public class DailyGiftCalendarPayoffAnchor
    {
        public enum eDailyGiftCalendarPayoffAnchorType
        {
            NONE,
            CUSTOMIZATION_OR_OBJECT,
            CONSUMMABLE,
            SEED,
            FERTILIZER,
        }

        [SerializeField]
        protected eDailyGiftCalendarPayoffAnchorType m_DailyGiftCalendarPayoffAnchorType;
        [SerializeField]
        protected Transform m_Anchor;

        protected ItemDataHolder m_ItemDataHolder;

        public Transform Anchor
        {
            get
            {
                return m_Anchor;
            }
        }

        public eDailyGiftCalendarPayoffAnchorType DailyGiftCalendarPayoffAnchorType
        {
            get
            {
                return m_DailyGiftCalendarPayoffAnchorType;
            }
        }

        public ItemDataHolder ItemDataHolder
        {
            get
            {
                return m_ItemDataHolder;
            }
            set
            {
                m_ItemDataHolder = value;
            }
        }

        public void CleanUp()
        {
            m_ItemDataHolder = null;
        }

        /// <summary>
        /// Destroys the placed item's game object and frees the slot; a free slot is left alone.
        /// </summary>
        public void Reset()
        {
            if(m_ItemDataHolder != null)
            {
                Destroy(m_ItemDataHolder.gameObject);
                m_ItemDataHolder = null;
            }
        }
    }
}
