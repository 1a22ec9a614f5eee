/*
 * Extends the tap-rotate open behaviour for a record so that its open angle depends on whether it
 * is held, and so that its open state survives save and load. Load stores the saved flag.
 * Initialize applies that flag after subscribing to the hand-assignment events, so a saved state
 * takes effect only when Load runs before Initialize. Attaching or detaching swaps m_OpenAngle,
 * and if the record is opened or opening, it re-tweens the visual to the new angle.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Specific component to handle the record tap
/// </summary>
public class RecordTapOpenComponent : TapRotateOpenComponent
{
    #region Private member
    private const string SAVE_KEY = "RecordOpened";
    private const float OPENED_X = 0f;
    private const float HALF_X = 300f;

    protected InHandSpecificationsComponent m_InHandSpecificationsComponent;

    private bool m_Loaded;
    /// <summary>
    /// Saved open flag. It only matters when m_Loaded is true, and Initialize applies it once.
    /// </summary>
    private bool m_StartOpened;

    #endregion

    #region Public

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        m_InHandSpecificationsComponent = interactiveObject.GetInteractiveComponent<InHandSpecificationsComponent>();

        m_InHandSpecificationsComponent.m_OnCharacterHandsManagerAssigned += OnAttachedToCharacter;
        m_InHandSpecificationsComponent.m_OnCharacterHandsManagerUnassigned += OnDetachedFromCharacter;

		// Without a saved entry, the record keeps whatever state the base initialization gave it.
		if (m_Loaded) 
		{
			SetOpenState(m_StartOpened, true);
		}
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_InHandSpecificationsComponent != null)
        {
            m_InHandSpecificationsComponent.m_OnCharacterHandsManagerAssigned -= OnAttachedToCharacter;
            m_InHandSpecificationsComponent.m_OnCharacterHandsManagerUnassigned -= OnDetachedFromCharacter;
        }
    }

    public override Hashtable Save()
    {
        Hashtable content = base.Save();
        if (null == content)
        {
            content = new Hashtable();
        }

		// A record that is still opening counts as open, so it is restored as open rather than
		// closed.
		content.Add(SAVE_KEY, (m_OpenComponentState == eOpenComponentState.OPENING || m_OpenComponentState == eOpenComponentState.OPENED));
        return content;
    }

    public override void Load(Hashtable content)
    {
        base.Load(content);

        if (null != content && content.ContainsKey(SAVE_KEY))
        {
			m_Loaded = true;
			m_StartOpened = SerializationHelper.DeSerializeBool(content[SAVE_KEY]);
        }
    }

    #endregion

    #region Private

    /// <summary>
    /// Reacts to record attaching to char
    /// </summary>
    protected void OnAttachedToCharacter()
    {
        // Held records open to 300 on X. With RotateMode.Fast, DOTween takes the shortest way,
        // which is a 60-degree turn the other way from 0.
        m_OpenAngle = new Vector3(HALF_X, OPENED_X, OPENED_X);

        if (m_OpenComponentState == eOpenComponentState.OPENED)
        {
            RotateToOpen();
        }
        else if (m_OpenComponentState == eOpenComponentState.OPENING)
        {
            // Still opening: the new tween gets TriggerOpenedCallback on completion, so the opened
            // callback fires once the rotation ends. An already opened record is moved without it.
            RotateToOpen(true);
        }
    }

    /// <summary>
    /// Reacts to record detaching from char
    /// </summary>
    protected void OnDetachedFromCharacter()
    {
        m_OpenAngle = new Vector3(OPENED_X, OPENED_X, OPENED_X);

        if (m_OpenComponentState == eOpenComponentState.OPENED)
        {
            RotateToOpen();
        }

        if (m_OpenComponentState == eOpenComponentState.OPENING)
        {
            RotateToOpen(true);
        }
    }

    /// <summary>
    /// Rotates the visual to the open angle and optionally triggers the opened callback
    /// </summary>
    protected void RotateToOpen(bool triggerCallBack = false)
    {
        StopAnimation();

        m_AnimationTweener = m_VisualContainer.DOLocalRotate(m_OpenAngle, m_AnimationDuration, RotateMode.Fast);

        if (triggerCallBack)
        {
            m_AnimationTweener.OnComplete(TriggerOpenedCallback);
        }
    }

    #endregion
}
