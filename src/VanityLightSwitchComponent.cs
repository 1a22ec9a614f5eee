/*
 * After the base visual update, each light shaft is shown while m_IsLightOn is true and hidden
 * otherwise, switching instantly whatever the snap flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class VanityLightSwitchComponent : LightSwitchComponent {

    #region Protected Properties/Const Variables
    [SerializeField]
    private List<Transform> m_ListOfLightShafts = new List<Transform>();
    #endregion

    protected override void UpdateVisual(bool snap) {
        base.UpdateVisual(snap);
        for(int i=0; i<m_ListOfLightShafts.Count; i++) {
            m_ListOfLightShafts[i].gameObject.SetActive(m_IsLightOn);
        }
    }
}
