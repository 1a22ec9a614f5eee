/*
 * Reparents one configured transform under the anchor listed for the current screen ratio and
 * places it exactly on that anchor, with zero local position and rotation and unit scale. Init
 * does this work and runs from Awake unless m_InitOnAwake is cleared, in which case a caller must
 * invoke it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnchorByResolution : MonoBehaviour
{
    [SerializeField]
    protected Transform m_TransformToReparent;

    [SerializeField]
    protected List<AnchorByResolutionData> m_AnchorByResolutionDatas = new List<AnchorByResolutionData>();

    [SerializeField]
    protected bool m_InitOnAwake = true;

    protected void Awake()
    {
        if(m_InitOnAwake)
        {
            Init();
        }
    }

    public void Init()
    {
        GameEnums.eScreenRatio screeRatio = GenericFunctions.ScreenRatio;

        Transform anchor = GetAnchorForScreenRatio(screeRatio);

        //attempt to fallback to givem screen ratio for mobile devices.
        if (anchor == null && GenericFunctions.DeviceType == GameEnums.eDeviceType.IPHONE)
        {
            anchor = GetAnchorForScreenRatio(GameEnums.eScreenRatio.iPhone_16_9);
        }

        // When neither lookup matches, the transform keeps its current parent and local values.
        if(anchor != null)
        {
            m_TransformToReparent.SetParent(anchor);
            m_TransformToReparent.localPosition = Vector3.zero;
            m_TransformToReparent.localEulerAngles = Vector3.zero;
            m_TransformToReparent.localScale = Vector3.one;
        }
    }

    private Transform GetAnchorForScreenRatio(GameEnums.eScreenRatio screenRatio)
    {
        // Entries are scanned in list order and the first one whose ratio list contains the ratio
        // wins, so a ratio listed twice resolves to the earlier entry. If nothing matches, the
        // method returns null.
        for(int i = 0; i < m_AnchorByResolutionDatas.Count; i++)
        {
            if(m_AnchorByResolutionDatas[i].m_ScreenRatios.Contains(screenRatio))
            {
                return m_AnchorByResolutionDatas[i].m_Transform;
            }
        }

        return null;
    }
}
