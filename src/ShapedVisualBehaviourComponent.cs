/*
 * Holds several visual variants, one per shape, and shows one at a time. SetVisualShape hides
 * every variant, activates the matching one, and takes over its renderers, mesh filters, bounds
 * collider, object collider and stackability, then reapplies the highlight. When shape saving is
 * on, the current shape is stored as an int. A Load before Initialize makes the saved shape the
 * starting one, applied with bounds and collider updates. OnDestroy and StartPreDestruction both
 * release the save table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using static GameEnums;

/// <summary>
/// Use this as a base class to implement Visual Behaviours with shaped variants
/// </summary>
public class ShapedVisualBehaviourComponent : VisualBehaviourComponent
{
    // Save keys
    private const string SAVE_VISUAL_SHAPE_KEY = "VisualShape";

    [Header("SVBC - Parameters")]

    [SerializeField]
    private eVisualComponentShape m_InitialVisualComponentShape = eVisualComponentShape.NONE;

    [SerializeField]
    protected bool m_SaveShapeVisual = false;

    protected eVisualComponentShape m_CurrentVisualComponentShape = eVisualComponentShape.NONE;

    protected bool m_HasInitialized = false;

    // Hack to ensure that the overrided shape should be used instead of the initialShape
    protected bool m_LoadedFromData = false;

    [SerializeField]
    protected List<VisualBehaviourData> m_VisualBehaviourDatas = new List<VisualBehaviourData>();

    /// <summary>
    /// Filled in Initialize in list order and used by ContainsShape.
    /// </summary>
    protected List<eVisualComponentShape> m_DefinedShapes = new List<eVisualComponentShape>(4); 

    /// <summary>
    /// Save returns this same instance every time and clears it first, so callers must copy the
    /// result before the next Save.
    /// </summary>
    protected Hashtable m_SaveHashTable = new Hashtable();

    #region GET_SET
    public eVisualComponentShape CurrentVisualComponentShape { get { return m_CurrentVisualComponentShape; } }
    #endregion GET_SET

    #region UNITY_API
    protected override void OnDestroy()
    {
        base.OnDestroy();        
        CleanUp();
    }
    #endregion UNITY_API
    
    #region PUBLIC
    public override Hashtable Save()
    {
        // The saved table holds only the shape as an int under VisualShape; base.Save is not
        // called in this case.
        if(m_SaveShapeVisual)
        {
            m_SaveHashTable.Clear();
            int shapeID = (int)m_CurrentVisualComponentShape;
            m_SaveHashTable.Add(SAVE_VISUAL_SHAPE_KEY, shapeID);
            return m_SaveHashTable;
        }
        return base.Save();
    }

    public override void Load(Hashtable content)
    {
        base.Load(content);

        if(m_SaveShapeVisual)
        {
            if (content.ContainsKey(SAVE_VISUAL_SHAPE_KEY))
            {
                // Convert.ToInt32 accepts whichever numeric type the deserializer produced for the
                // stored value.
                int shapeID = Convert.ToInt32(content[SAVE_VISUAL_SHAPE_KEY]);
                m_InitialVisualComponentShape = (eVisualComponentShape)shapeID;
                m_CurrentVisualComponentShape = m_InitialVisualComponentShape;
                m_LoadedFromData = true;
            }
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        m_HasInitialized = true;
        for (int i = 0; i < m_VisualBehaviourDatas.Count; i++)
        {
            m_VisualBehaviourDatas[i].Initialize();
            m_DefinedShapes.Add(m_VisualBehaviourDatas[i].m_VisualComponentShape);
        }
        // The owner is assigned before SetVisualShape because ApplyVisualData uses it to copy the
        // collider and look up the stackable component. base.Initialize runs last.
        m_InteractiveObject = interactiveObject;

        if (m_LoadedFromData && m_SaveShapeVisual)
        {
            SetVisualShape(m_InitialVisualComponentShape);
        }
        else
        {
            // Without loaded data, the starting shape is applied without caching bounds or copying
            // the collider.
            SetVisualShape(m_InitialVisualComponentShape,false,false);
        }
        
        base.Initialize(interactiveObject);
    }

    public override void StartPreDestruction(bool detachGameplayDependencies = false)
    {
        base.StartPreDestruction(detachGameplayDependencies);

        for (int i = 0; i < m_VisualBehaviourDatas.Count; i++)
        {
            m_VisualBehaviourDatas[i].Cleanup();
        }
        m_DefinedShapes.Clear();
        CleanUp();
    }

    public virtual void SetVisualShape(eVisualComponentShape newShape, bool updateInitialBounds = true, bool updateBoxCollider = true)
    {
        VisualBehaviourData selectedShapeVisualData = null;

        if (m_VisualBehaviourDatas != null)
        {
            // Every variant is switched off first. If several share newShape the last one wins; if
            // none matches, all stay off and the current shape is unchanged.
            for (int i = 0; i < m_VisualBehaviourDatas.Count; ++i)
            {
                if (m_VisualBehaviourDatas[i] != null)
                {
                    m_VisualBehaviourDatas[i].SetVisualActive(false);
                    if (m_VisualBehaviourDatas[i].m_VisualComponentShape == newShape)
                    {
                        selectedShapeVisualData = m_VisualBehaviourDatas[i];
                    }
                }
            }
        }        

        if(selectedShapeVisualData != null)
        {
            ApplyVisualData(selectedShapeVisualData, updateInitialBounds, updateBoxCollider);
        }

        // Return the highlight in case the shape changes - clean and reapply
        bool highlight = IsHighlightActivated;
        ReturnObjectHighlights();
        if (m_ReturnObjectHighlightsTimer != null)
        {
            m_ReturnObjectHighlightsTimer.Stop();
        }
        if (highlight)
        {
            SetHighLightMode(true, eVisualHighlightType.HIGHLIGHT_HINT, InteractiveObjectHighlight.eHighlightType.DEFAULT);
        }
        else
        {
            SetHighLightMode(false, eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
        }
    }

    public bool ContainsShape(eVisualComponentShape shape)
    {
        // Returns false before Initialize, because the list is empty until then.
        for (int i = 0; i < m_DefinedShapes.Count; ++i)
        {
            if(m_DefinedShapes[i] == shape)
            {
                return true;
            }
        }
        return false;
    }
    #endregion PUBLIC

    #region PROTECTED

    protected virtual void ApplyVisualData(VisualBehaviourData selectedData, bool updateInitialBounds = true, bool updateBoxCollider = true)
    {
        if (selectedData != null)
        {
            selectedData.SetVisualActive(true);
            m_Renderers = selectedData.m_Renderers;
            m_MeshFilters = selectedData.m_MeshFilters;

            m_InitialVisualBoundsCollider = selectedData.m_VisualBoundCollider;

            m_CurrentVisualComponentShape = selectedData.m_VisualComponentShape;
            // Bounds caching and the collider copy happen only for variants that have a bound
            // collider.
            if (selectedData.m_VisualBoundCollider != null)
            {
                if (updateInitialBounds)
                {
                    CacheInitialBounds();
                }

                if(updateBoxCollider)
                {
                    m_InteractiveObject.CopyCollider(selectedData.m_VisualBoundCollider, true);
                }
            }

            StackableComponent sc = m_InteractiveObject.GetInteractiveComponent<StackableComponent>();
            if (sc != null)
            {
                // Each variant decides whether a stackable object can receive items.
                sc.IsReceivingItems = selectedData.m_IsStackable;
            }
        }
    }

    private void CleanUp()
    {
        // The null check lets both OnDestroy and StartPreDestruction call this; the second call
        // does nothing.
        if (m_SaveHashTable != null)
        {
            m_SaveHashTable.Clear();
            m_SaveHashTable = null;
        }
    }
    #endregion PROTECTED
}
