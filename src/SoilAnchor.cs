/*
 * Marks a spot where one soil object can be attached, and carries a shape type, a plant category
 * and a stable ID. CanAttachObject checks that the slot is free and, for tier-dependent anchors,
 * that the current tier status is allowed. AttachObject parents the object under the anchor, and
 * CleanUp destroys it.
 */
using System;
using System.Collections.Generic;
using TelraTia.Extensions;
using UnityEngine;

public class SoilAnchor : MonoBehaviour
{
    #region Variables

    [SerializeField, Header("SoilAnchor - Parameters")]
    protected GameEnums.eSoilObjectShapeType m_SoilObjectShapeType = GameEnums.eSoilObjectShapeType.STANDARD;
    [SerializeField, Tooltip("Use this field to use a transform other than this object to position the attaching plant, can be null")]
    protected Transform m_OverrideAnchorTransform = null;

    [SerializeField, Header("SoilAnchor - Tier Dependent Parameters")]
    protected bool m_IsTierDependent;

    protected InteractiveObject m_AttachedSoilObject = null;

    /// <summary>
    /// Filled with a new GUID on Awake and OnValidate, but only while empty, so an ID written in
    /// the editor is serialized and kept.
    /// </summary>
    [SerializeField, ReadOnly]
    protected string m_SoilId = string.Empty;
    [SerializeField]
    protected GameEnums.ePlantCategory m_PlantCategory = GameEnums.ePlantCategory.CROPS;    
    [SerializeField, ConditionalShow("m_IsTierDependent")]
    protected BDHTierSystemService.eFeatureID m_FeatureIdToCheck = BDHTierSystemService.eFeatureID.ROOM_ITEM_LOADER_TIER;
    [SerializeField, ConditionalShow("m_IsTierDependent")]
    protected List<BDHTierSystemService.eFeatureStatus> m_AcceptableFeatureStatuses = new List<BDHTierSystemService.eFeatureStatus>();

    #endregion

    #region Properties

    public GameEnums.eSoilObjectShapeType SoilObjectShapeType { get { return m_SoilObjectShapeType; } }
    public string SoilID { get { return m_SoilId; } }
    /// <summary>
    /// Falls back to this object's own transform when no override is set.
    /// </summary>
    public Transform AnchorTransform { get { return m_OverrideAnchorTransform != null ? m_OverrideAnchorTransform : transform; } }

    public InteractiveObject AttachedSoilObject { get { return m_AttachedSoilObject; } }
    public SoilComponent AttachedSoilComponent { get { return (m_AttachedSoilObject != null) ? m_AttachedSoilObject.GetInteractiveComponent<SoilComponent>() : null; } }

    #endregion

    #region Unity

    private void Awake()
    {
        TryGenerateSoilID();
    }

    #endregion

    #region Editor

    private void OnValidate()
    {
        TryGenerateSoilID();
    }

    #endregion

    #region Utility

    /// <summary>
    /// For a tier-dependent anchor, an empty acceptable list means it can never accept an object.
    /// Without an ApplicationServices instance, the tier test is skipped and only the free slot
    /// counts.
    /// </summary>
    public bool CanAttachObject()
    {
        bool ret = m_AttachedSoilObject == null;

        if(m_IsTierDependent && !ApplicationServices.IsInstanceNull)
        {
            var status = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(m_FeatureIdToCheck);
            ret &= m_AcceptableFeatureStatuses.Contains(status);
        }

        return ret;
    }

    /// <summary>
    /// Does not call CanAttachObject itself. Any earlier attachment is replaced, not destroyed.
    /// </summary>
    public void AttachObject(InteractiveObject attachingObject)
    {
        m_AttachedSoilObject = attachingObject;
        m_AttachedSoilObject.transform.parent = AnchorTransform;
        m_AttachedSoilObject.transform.ResetLocalValues();
    }

    /// <summary>
    /// Destroys the attached object and frees the slot. A second call does nothing.
    /// </summary>
    public void CleanUp()
    {
        if(m_AttachedSoilObject != null)
        {
            m_AttachedSoilObject.StartDestruction();
            m_AttachedSoilObject = null;
        }
    }

    protected void TryGenerateSoilID()
    {
        if(string.IsNullOrEmpty(m_SoilId))
        {
            System.Guid guid = System.Guid.NewGuid();
            m_SoilId = guid.ToString();
        }
    }

    #endregion
}
