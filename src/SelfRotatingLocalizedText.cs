// SelfRotatingLocalizedText.cs
//
// Description
// Localized Text that self rotates! used where text needs to be warped

using UnityEngine;
using TelraTia;

/// <summary>
/// Localized text whose transform is set to a fixed local rotation once it starts.
/// </summary>
public class SelfRotatingLocalizedText : LocalizedText {
    
    #region Member Fields
    // Inspector members	
    [SerializeField]
    protected Vector3 m_LocalRotation;
   
    #endregion

    #region Unity Methods
    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        // Base setup runs first so the rotation is applied after the text is initialized.
        base.Start();
        ApplyRotation();
    }
    #endregion

    #region Protected methods
    protected void ApplyRotation()
    {
        transform.localEulerAngles = m_LocalRotation;
    }
    #endregion
}
