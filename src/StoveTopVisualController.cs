using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles the visual states of the stove tops based on the objects placed on top of them.
/// </summary>
public class StoveTopVisualController : MonoBehaviour
{
    #region Constants

    private const float STOVE_TOP_TRANSITION_DURATION = 0.5f;

    private const float STOVE_TOP_SHUT_OFF_DELAY = 2.0f;

    #endregion

    #region PrivateProperties

    private Color CurrentStoveTopColor
    {
        // The first vertex colour of the first mesh is read as the current colour, so tweens start
        // from what is actually shown; with no meshes it falls back to white.
        get { return m_StoveTopMeshFilters.Count > 0 ? m_StoveTopMeshFilters[0].mesh.colors[0] : Color.white; }
    }

    #endregion

    #region Serialized Fields

    [Header("STVC - Parameters")]

    [SerializeField]
    private Color32 m_OnColor;

    [SerializeField]
    private Color32 m_OffColor;

    #endregion

    #region Protected Fields

    [Header("STVC - Components")]

    [SerializeField]
    private List<StoveTopProcessorContext> m_ConnectedStoveTopContexts = new List<StoveTopProcessorContext>();

    [SerializeField]
    private List<MeshFilter> m_StoveTopMeshFilters = new List<MeshFilter>();

    #endregion

    #region Private Fields

    private Tweener m_StoveTopVisualTweener = null;

    private bool m_IsStoveTopActivating = false;

    private bool m_IsStoveTopDeactiavting = false;

    private Color m_CurrentStoveTopColor;

    #endregion

    #region Public Functions

    /// <summary>
    /// Unity Start Function.
    /// </summary>
    private void Start()
    {
        for (int i = 0; i < m_ConnectedStoveTopContexts.Count; i++)
        {
            // Every connected context is subscribed; OnDestroy must detach the same two handlers.
            m_ConnectedStoveTopContexts[i].m_OnStackChanged += OnStoveTopStackChanged;

            m_ConnectedStoveTopContexts[i].OnProcessButtonFired += ToggleStoveTop;
        }        

        // The controller starts in the off state, which also sets the deactivating flag that
        // ToggleStoveTop reads.
        TurnOffStoveTop();
    }

    /// <summary>
    /// Unity OnDestroy Function.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < m_ConnectedStoveTopContexts.Count; i++)
        {
            // Contexts can be destroyed before this controller, so null entries are skipped during
            // unsubscription.
            if(m_ConnectedStoveTopContexts[i] != null)
            {
                m_ConnectedStoveTopContexts[i].m_OnStackChanged -= OnStoveTopStackChanged;

                m_ConnectedStoveTopContexts[i].OnProcessButtonFired -= ToggleStoveTop;
            }
        }

        StopStoveTopVisualTweener();
    }

    /// <summary>
    /// Toggles the colours of the stove tops in the scene.
    /// </summary>
    public void ToggleStoveTop()
    {
        // The flag records the last requested direction, so a toggle always flips it even while a
        // tween is still running.
        if(m_IsStoveTopDeactiavting)
        {
            TurnOnStoveTop();
        }
        else
        {
            TurnOffStoveTop();
        }
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Checks whether the stove top mixer is supposed to be shut-off or on based on the state of its items.
    /// </summary>
    private void OnStoveTopStackChanged()
    {
        bool t_AnyContextActive = false;

        for (int i = 0; i < m_ConnectedStoveTopContexts.Count; i++)
        {
            StoveTopProcessorContext t_CurrentContext = m_ConnectedStoveTopContexts[i];

            // Every connected context is checked; the stove stays on if any of them is active.
            if (t_CurrentContext.ContainerTransformationComponent != null && t_CurrentContext.ContainerTransformationComponent.AcceptedItemOnTop() && t_CurrentContext.ShouldAnimate())
            {
                t_CurrentContext.TryPlaySteamEffect();

                t_CurrentContext.TryPlaySizzleEffect();

                t_AnyContextActive = true;
            }
            else
            {
                t_CurrentContext.TryStopSteamEffect();

                t_CurrentContext.StopCookingSizzleEffect();
            }
        }

        if (t_AnyContextActive)
        {
            TurnOnStoveTop();
        }
        else
        {
            TurnOffStoveTop();
        }
    }

    /// <summary>
    /// Tweens the stove tops on.
    /// </summary>
    private void TurnOnStoveTop()
    {
        // Repeated on requests are ignored, so a running on-tween is not restarted from its middle
        // colour.
        if(m_IsStoveTopActivating)
        {
            return;
        }

        StopStoveTopVisualTweener();

        m_IsStoveTopActivating = true;
        m_IsStoveTopDeactiavting = false;

        // The colour is sampled from the mesh so the tween starts where the previous, now killed,
        // tween left it.
        m_CurrentStoveTopColor = CurrentStoveTopColor;

        m_StoveTopVisualTweener = DOTween.To(
                                    () => m_CurrentStoveTopColor,
                                    x => m_CurrentStoveTopColor = x,
                                    m_OnColor,
                                    STOVE_TOP_TRANSITION_DURATION)
                                        .OnUpdate(UpdateStoveTopColors);
    }

    /// <summary>
    /// Tweens the stove tops off.
    /// </summary>
    private void TurnOffStoveTop()
    {
        if (m_IsStoveTopDeactiavting)
        {
            return;
        }

        StopStoveTopVisualTweener();

        m_IsStoveTopActivating = false;
        m_IsStoveTopDeactiavting = true;

        m_CurrentStoveTopColor = CurrentStoveTopColor;

        m_StoveTopVisualTweener = DOTween.To(
                                        () => m_CurrentStoveTopColor,
                                        x => m_CurrentStoveTopColor = x,
                                        m_OffColor,
                                        STOVE_TOP_TRANSITION_DURATION)
                                            .OnUpdate(UpdateStoveTopColors)
                                            .SetDelay(STOVE_TOP_SHUT_OFF_DELAY);
    }

    /// <summary>
    /// Method that changes the colours of the mesh filters.
    /// </summary>
    private void UpdateStoveTopColors()
    {
        // Colour updates are skipped when the services instance is gone, such as during teardown.
        if(!ApplicationServices.IsInstanceNull)
        {
            ApplicationServices.Instance.ColorationService.SetColor(m_StoveTopMeshFilters, m_CurrentStoveTopColor, false);
        }
    }

    /// <summary>
    /// Stops the current stove top visual tweener.
    /// </summary>
    private void StopStoveTopVisualTweener()
    {
        if(m_StoveTopVisualTweener != null)
        {
            m_StoveTopVisualTweener.Kill();
            m_StoveTopVisualTweener = null;
        }
    }

    #endregion
}
