/*
 * A two-state button on the effect console that carries a fixed color, which a chooser reads
 * through Colour. SetStatus moves the button transform to the active or inactive anchor and swaps
 * which of two GameObjects is visible. The move either snaps at once or runs as a 0.15 s linear
 * tween.
 */
using DG.Tweening;
using UnityEngine;

public class EffectConsoleColorButtonTapComponent : BaseTapComponent
{
    #region Constants

    protected const float BUTTON_MOVEMENT_DURATION = 0.15f;

    #endregion

    #region Serializable Vars

    [SerializeField]
    protected Color m_Color;

    [SerializeField]
    protected Transform m_ButtonTransform;

    [SerializeField]
    protected Transform m_ActiveAnchor;

    [SerializeField]
    protected Transform m_InactiveAnchor;

    [SerializeField]
    protected GameObject m_ActiveButton;

    [SerializeField]
    protected GameObject m_InactiveButton;

    #endregion

    #region Member Vars

    protected Tweener m_MovementTweener;

    #endregion

    #region Accessors

    public Color Colour
    {
        get { return m_Color; }
    }

    #endregion

    #region Life Cycle

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_MovementTweener != null)
        {
            m_MovementTweener.Kill();
            m_MovementTweener = null;
        }
    }

    #endregion

    #region Public Funcs

    /// <summary>
    /// Any running tween is killed first, so quick repeated calls never leave two tweens moving the
    /// same transform. Pass snap as true to place the button instantly, as done during setup.
    /// </summary>
    public void SetStatus(bool status, bool snap = false)
    {
        if (m_MovementTweener != null)
        {
            m_MovementTweener.Kill();
        }

        Vector3 newPosition = m_InactiveAnchor.position;
        if (status)
        {
            newPosition = m_ActiveAnchor.position;
        }

        if (snap)
        {
            m_ButtonTransform.position = newPosition;
        }
        else
        {
            m_MovementTweener = m_ButtonTransform.DOMove(newPosition, BUTTON_MOVEMENT_DURATION).SetEase(Ease.Linear);
        }

        // The visible object swaps immediately rather than when the tween finishes.
        m_ActiveButton.SetActive(status);
        m_InactiveButton.SetActive(!status);
    }

    #endregion
}
