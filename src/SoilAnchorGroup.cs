/*
 * Holds an inspector-assigned list of SoilAnchor references. The getter hands out that same list
 * instance, so callers can change it.
 */
using System.Collections.Generic;

using UnityEngine;

public class SoilAnchorGroup : MonoBehaviour
{
    [Header("SoilAnchorGroup - Components")]
    [SerializeField] protected List<SoilAnchor> m_SoilAnchors = new List<SoilAnchor>();
    
    #region Getters
    
    public List<SoilAnchor> SoilAnchors
    {
        get { return m_SoilAnchors; }
    }
    
    #endregion
}	
