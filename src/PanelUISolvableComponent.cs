using UnityEngine;

/// <summary>
/// This <c>UISolvableComponent</c> implementation will decide if the solving condition(s) are met based on the state of the panel it holds a reference to.
/// </summary>
public class PanelUISolvableComponent : BaseUISolvableComponent
{
    #region Members
    [SerializeField]
    protected EliteUIPanel m_Panel = null;
    #endregion


    #region Functions
    /// <summary>
    /// Check if the panel that this component is attached to is hidden/hidding. Also checks the base component conditions such as SetActive etc.
    /// </summary>
    /// <returns>True if the panel is visible and the base components conditions are met</returns>
    public override bool IsActive()
    {
        // The panel must be neither hidden nor in the middle of hiding, so a panel that is closing
        // no longer counts as a solving target.
        return !m_Panel.IsHidden && !m_Panel.IsHidding && base.IsActive();
    }
    #endregion
}
