/*
 * Scales the vase by an item scale factor after the base class has updated the interface size.
 */
using UnityEngine;

public class VaseInterfaceComponent : BaseInterfaceComponent
{
    #region Members

    GameEnums.eAttributes m_VaseSize;

    #endregion

    #region Functions

    protected override void UpdateInterfaceSize()
    {
        base.UpdateInterfaceSize();

        // Multiplies the current scale, so each call builds on the scale left by earlier calls.
        m_InteractiveObject.transform.localScale *= BDHScrollDataItem.GetItemScale(1f, 1.55f);
    }
    #endregion
}
