/*
 * Switches a barbecue on and off with a tap and keeps the button visuals, the stove controller and
 * each burner's effects in step. Each tap flips m_IsOn and pushes it to the visual handler and the
 * stove controller. Then, for every burner holding food, it starts the sizzle when on, or stops
 * the sizzle and steam when off. InitializeDependencies applies the off state, and
 * StartPreDestruction cleans up the visual handler.
 */
using UnityEngine;
public class TapToggleBBQComponent : BaseTapComponent {

	#region Protected Properties/Const Variables
    private const float BUTTON_ROTATION_DURATION = 0.35f;

    [Header("Tap BBQ Component - Components")]
	[SerializeField] protected BBQStovesController m_StovesController;
    [SerializeField] protected ActivityButtonVisualHandler m_ActivityButtonVisualHandler = null;
    #endregion

    #region Private Properties/Const Variables
    protected bool m_IsOn = false;
    #endregion

    public override void Initialize(InteractiveObject interactiveObject) {
        base.Initialize(interactiveObject);

        if(m_ActivityButtonVisualHandler != null) {
            m_ActivityButtonVisualHandler.Initialize(true);
        }
    }

    public override void InitializeDependencies() {
        base.InitializeDependencies();
        // Applies the off state to the visuals and the stoves once dependencies are ready.
        UpdateButtonState(false);
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false) {
        base.StartPreDestruction(detachGameplayDependencies);

        if (m_ActivityButtonVisualHandler != null) {
            m_ActivityButtonVisualHandler.CleanUp();
        }
    }

	public override void OnTapped() {
        base.OnTapped();
        m_IsOn = !m_IsOn;
        UpdateButtonState(m_IsOn);

        // Burners without food are skipped, so the toggle leaves their effects as they are.
        if (m_StovesController != null && m_StovesController.BurnerContext != null) {
            for (int i = 0; i < m_StovesController.BurnerContext.Count; i++) {
                if (m_StovesController.BurnerContext[i].HasFoodItemsAttached) {
                    if (m_IsOn) {
                        m_StovesController.BurnerContext[i].TryPlaySizzleEffect();
                    }
                    else {
                        m_StovesController.BurnerContext[i].StopCookingSizzleEffect();
                        m_StovesController.BurnerContext[i].TryStopSteamEffect();
                    }
                }
            }
        }
	}

    /// <summary>
    /// Needs m_StovesController assigned, while the visual handler is optional.
    /// </summary>
    protected void UpdateButtonState(bool isOn) {
        UpdateButtonVisuals(isOn);
        m_StovesController.ToggleButton(isOn);
    }

    protected void UpdateButtonVisuals(bool isOn) {
        if (m_ActivityButtonVisualHandler != null) {
            m_ActivityButtonVisualHandler.SetOnStatus(isOn);
        }
    }
}
