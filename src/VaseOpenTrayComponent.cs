/*
 * Opens the tray on tap only when the vase stackable still has an empty anchor.
 */
using UnityEngine;

public class VaseOpenTrayComponent : OpenTrayComponent
{
    #region Members

    [SerializeField]
    protected BaseInterfaceAnchorGroupStackableComponent m_VaseStackableComponent;

    #endregion

    #region Functions

    protected override void OnItemTapped()
    {
        // When every anchor is full, the tap is ignored.
        if (m_VaseStackableComponent.HasEmptyAnchor())
        {
            base.OnItemTapped();
        }
    }

    #endregion
}
