/*
 * Its context-menu action reapplies the profile named m_RampDataName on the linked initializer,
 * even when that profile is already current.
 */
using UnityEngine;

public class MultiColorRampTester : MonoBehaviour
{
    #region INSPECTOR_FIELDS
    [Space]
    [SerializeField]
    private MultiColorRampInitilizer RampInitilizer;
    public string m_RampDataName = string.Empty;
    #endregion

    #region PUBLIC_METHODS
    [ContextMenu("Force Profile")]
    public void ForceChangeRampData()
    {
        RampInitilizer.SetProfile(m_RampDataName, true);
    }
    #endregion
}
