/*
 * Passes Animator animation events on to a TapToggleAnimatedComponent, which then fires its
 * toggle-on or toggle-off action.
 */
using UnityEngine;

public class TapToggleAnimatedAnimatorListener : MonoBehaviour {

    #region Protected Properties/Const Variables
    [SerializeField] protected TapToggleAnimatedComponent m_TapToggleAnimatedComponent;
    #endregion

    #region Public Methods
    public void OnToggleOnAnimationDone() {
        m_TapToggleAnimatedComponent.OnToggleOnAnimationDone();
    }

    public void OnToggleOffAnimationDone() {
        m_TapToggleAnimatedComponent.OnToggleOffAnimationDone();
    }
    #endregion
}
