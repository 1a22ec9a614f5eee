/*
 * Works as a radio group over four color buttons, where the selected button's color is the current
 * color. Initialize snaps button 1 to active and the others to inactive, then subscribes a tap
 * handler to each button. Each handler selects its own button, animates the other three to
 * inactive, and reports the new color through m_OnColorChanged together with a button sound. Stage
 * lasers read CurrentColor when they start and listen to the callback for later changes.
 */
using System;
using UnityEngine;

public class EffectConsoleColorChoiceComponent : BaseInteractiveComponent
{
    #region Public Variables

    /// <summary>
    /// Subscribers receive the newly selected color. OnDestroy drops all subscribers by setting
    /// this to null.
    /// </summary>
    public Action<Color> m_OnColorChanged;

    #endregion

    #region Serializable Variables

    [SerializeField]
    protected EffectConsoleColorButtonTapComponent m_ColorButton1;

    [SerializeField]
    protected EffectConsoleColorButtonTapComponent m_ColorButton2;

    [SerializeField]
    protected EffectConsoleColorButtonTapComponent m_ColorButton3;

    [SerializeField]
    protected EffectConsoleColorButtonTapComponent m_ColorButton4;

    #endregion

    #region Member Variables

    protected Color m_CurrentColor;

    #endregion

    #region Accessors

    public Color CurrentColor { get { return m_CurrentColor; } }

    #endregion

    #region Life Cycle

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_OnColorChanged = null;
    }

    #endregion

    #region Public Funcs

    /// <summary>
    /// Call this only once. Each call adds the four tap handlers again, so a second call would run
    /// every handler twice per tap.
    /// </summary>
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_CurrentColor = m_ColorButton1.Colour;
        m_ColorButton1.SetStatus(true, true);
        m_ColorButton2.SetStatus(false, true);
        m_ColorButton3.SetStatus(false, true);
        m_ColorButton4.SetStatus(false, true);
        m_ColorButton1.m_OnTapped += OnButton1Tapped;
        m_ColorButton2.m_OnTapped += OnButton2Tapped;
        m_ColorButton3.m_OnTapped += OnButton3Tapped;
        m_ColorButton4.m_OnTapped += OnButton4Tapped;
    }

    #endregion

    #region Helper Functions

    /// <summary>
    /// Tapping the button that is already selected still re-applies the states and fires the
    /// callback and the sound.
    /// </summary>
    protected void OnButton1Tapped()
    {
        m_CurrentColor = m_ColorButton1.Colour;
        m_ColorButton1.SetStatus(true);
        m_ColorButton2.SetStatus(false);
        m_ColorButton3.SetStatus(false);
        m_ColorButton4.SetStatus(false);

        // The sound plays only inside this check, so a tap makes no sound while nothing is
        // subscribed.
        if (m_OnColorChanged != null)
        {
            m_OnColorChanged(m_CurrentColor);
            AudioManager.Instance.PlaySFX("BDH_Band_FXButton");
        }
    }

    /// <summary>
    /// Same steps as OnButton1Tapped, with button 2 selected.
    /// </summary>
    protected void OnButton2Tapped()
    {
        m_CurrentColor = m_ColorButton2.Colour;
        m_ColorButton1.SetStatus(false);
        m_ColorButton2.SetStatus(true);
        m_ColorButton3.SetStatus(false);
        m_ColorButton4.SetStatus(false);

        if (m_OnColorChanged != null)
        {
            m_OnColorChanged(m_CurrentColor);
            AudioManager.Instance.PlaySFX("BDH_Band_FXButton");
        }
    }

    /// <summary>
    /// Same steps as OnButton1Tapped, with button 3 selected.
    /// </summary>
    protected void OnButton3Tapped()
    {
        m_CurrentColor = m_ColorButton3.Colour;
        m_ColorButton1.SetStatus(false);
        m_ColorButton2.SetStatus(false);
        m_ColorButton3.SetStatus(true);
        m_ColorButton4.SetStatus(false);

        if (m_OnColorChanged != null)
        {
            m_OnColorChanged(m_CurrentColor);
            AudioManager.Instance.PlaySFX("BDH_Band_FXButton");
        }
    }

    /// <summary>
    /// Same steps as OnButton1Tapped, with button 4 selected.
    /// </summary>
    protected void OnButton4Tapped()
    {
        m_CurrentColor = m_ColorButton4.Colour;
        m_ColorButton1.SetStatus(false);
        m_ColorButton2.SetStatus(false);
        m_ColorButton3.SetStatus(false);
        m_ColorButton4.SetStatus(true);

        if (m_OnColorChanged != null)
        {
            m_OnColorChanged(m_CurrentColor);
            AudioManager.Instance.PlaySFX("BDH_Band_FXButton");
        }
    }

    #endregion
}
