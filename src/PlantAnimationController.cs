/*
 * Drives a plant's staged growth visuals. Each serialized entry ties a crop stage to animation
 * nodes and to mesh renderers and filters that are added to or removed from the
 * VisualBehaviourComponent. AnimateState walks the fixed stage order up to the requested stage,
 * snapping the stages it passes and animating the target, then records the target as CurrentState.
 * Lookups return shared, reusable buffer lists, so each result must be used before the next lookup
 * of the same kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlantAnimationController : MonoBehaviour
{
    /// <summary>
    /// Stage order used by AnimateState. A stage's position decides which stages count as passed on
    /// the way to a target, and whether a step goes to the immediate next stage.
    /// </summary>
    protected static readonly List<GameEnums.eCropsState> ORDERED_CROPS_STATE = new List<GameEnums.eCropsState> { GameEnums.eCropsState.RESET, 
                                                                                                                  GameEnums.eCropsState.SEEDLING,
                                                                                                                  GameEnums.eCropsState.TREE_SPROUT,
                                                                                                                  GameEnums.eCropsState.LEAVES,
                                                                                                                  GameEnums.eCropsState.TREE_MATURE_LEAVES,
                                                                                                                  GameEnums.eCropsState.BLOOMING,
                                                                                                                  GameEnums.eCropsState.RIPE,
                                                                                                                  GameEnums.eCropsState.TREE_OLD_LEAVES,
                                                                                                                  GameEnums.eCropsState.TREE_OLD_BLOOMING,
                                                                                                                  GameEnums.eCropsState.TREE_OLD_RIPE,
                                                                                                                  GameEnums.eCropsState.ROTTEN};

    /// <summary>
    /// Settings for one stage. Several entries may share a StateID, and the lookups merge all of
    /// them.
    /// </summary>
    [Serializable]
    public class PlantAnimationDictionary
    {
        [SerializeField]
        protected GameEnums.eCropsState m_StateID;
        [SerializeField]
        protected List<PlantAnimationNode> m_AnimationNodes;
        [SerializeField]
        protected List<MeshRenderer> m_MeshesToShow;
        /// <summary>
        /// The filter lists are serialized but hidden from the inspector. They feed AddMeshFilters
        /// and RemoveMeshFilters the same way the renderer lists feed the renderer calls.
        /// </summary>
        [HideInInspector, SerializeField]
        protected List<MeshFilter> m_MeshFiltersToShow;
        [SerializeField]
        protected List<MeshRenderer> m_MeshesToHide;
        [HideInInspector, SerializeField]
        protected List<MeshFilter> m_MeshFiltersToHide;

        public GameEnums.eCropsState StateID { get { return m_StateID; } set { m_StateID = value; } }
        public List<PlantAnimationNode> AnimationNodes { get { return m_AnimationNodes; } set { m_AnimationNodes = value; } }
        public List<MeshRenderer> MeshesToShow { get { return m_MeshesToShow; } set { m_MeshesToShow = value; } }
        public List<MeshFilter> MeshFiltersToShow { get { return m_MeshFiltersToShow; } set { m_MeshFiltersToShow = value; } }
        public List<MeshRenderer> MeshesToHide { get { return m_MeshesToHide; } set { m_MeshesToHide = value; } }
        public List<MeshFilter> MeshFiltersToHide { get { return m_MeshFiltersToHide; } set { m_MeshFiltersToHide = value; } }
    }

    [SerializeField]
    protected VisualBehaviourComponent m_VisualBehaviorComponent = null;
    [SerializeField, Space]
    protected List<PlantAnimationDictionary> m_AnimationDictionary = null;

    protected GameEnums.eCropsState m_CurrentState;
    public GameEnums.eCropsState CurrentState { get { return m_CurrentState; } }
    /// <summary>
    /// Reusable buffers returned by the lookup methods. A later call to the same lookup clears and
    /// refills the list an earlier caller received.
    /// </summary>
    protected List<PlantAnimationNode> m_TempAnimationNodesList = new List<PlantAnimationNode>();
    protected List<PlantAnimationDictionary> m_TempAnimationDictionariesList = new List<PlantAnimationDictionary>();
    protected List<MeshFilter> m_TempMeshFilterList = new List<MeshFilter>();
    protected List<MeshRenderer> m_TempMeshRendererList = new List<MeshRenderer>();

    protected void OnDestroy()
    {
        m_TempMeshFilterList.Clear();
        m_TempAnimationDictionariesList.Clear();
        m_TempAnimationNodesList.Clear();
        m_TempMeshRendererList.Clear();
    }

    /// <summary>
    /// Stages before the target in ORDERED_CROPS_STATE are replayed only when alwaysSnap is set or
    /// the target is not the stage directly after CurrentState. In that case their nodes snap and
    /// their visual changes apply in order. The loop stops at the target, so later stages are
    /// untouched. A state other than NONE that is missing from the list snaps every listed stage
    /// and leaves CurrentState as it was.
    /// </summary>
    public virtual void AnimateState(GameEnums.eCropsState state, bool alwaysSnap = false)
    {
        if (state == GameEnums.eCropsState.NONE)
        {
            return;
        }

        for (int i = 0; i < ORDERED_CROPS_STATE.Count; ++i)
        {
            if (ORDERED_CROPS_STATE[i] != state)
            {
                int currentIndex = ORDERED_CROPS_STATE.IndexOf(m_CurrentState);
                int newIndex = ORDERED_CROPS_STATE.IndexOf(state);
                // Example: going from CurrentState SEEDLING (index 1) to TREE_SPROUT (index 2)
                // gives 1+1 == 2, so earlier stages are skipped and only TREE_SPROUT animates.
                // Going from RESET (0) to LEAVES (3) gives 1 != 3, so RESET, SEEDLING and
                // TREE_SPROUT snap first.
                if (alwaysSnap || (currentIndex + 1) != newIndex)
                {
                    List<PlantAnimationNode> animList = GetAnimationNodesForState(ORDERED_CROPS_STATE[i]);
                    for (int j = 0; j < animList.Count; ++j)
                    {
                        animList[j].SnapAnimate();
                    }
                    // Empties the shared node buffer that GetAnimationNodesForState returned.
                    animList.Clear();

                    UpdateVisualBehavior(ORDERED_CROPS_STATE[i]);
                }
            }
            else
            {
                List<PlantAnimationNode> animList = GetAnimationNodesForState(state);
                for (int j = 0; j < animList.Count; ++j)
                {
                    // With alwaysSnap, the target stage's nodes snap as well instead of playing
                    // Animate.
                    if (alwaysSnap)
                    {
                        animList[j].SnapAnimate();
                    }
                    else
                    {
                        animList[j].Animate();
                    }
                }
                // Set after the node loop, so a target stage with no nodes still becomes
                // CurrentState and the next call measures the step from it.
                m_CurrentState = state;
                animList.Clear();

                UpdateVisualBehavior(ORDERED_CROPS_STATE[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Skipped outside play mode, so running AnimateState in the editor changes only the nodes and
    /// CurrentState. The hide result must be passed on before the show lookup runs, because both
    /// lookups fill the same buffer.
    /// </summary>
    protected void UpdateVisualBehavior(GameEnums.eCropsState cropState)
    {
        if (Application.isPlaying)
        {
            m_VisualBehaviorComponent.RemoveMeshRenderers(GetAllMeshRenderersToHide(cropState));
            m_VisualBehaviorComponent.RemoveMeshFilters(GetAllMeshFiltersToHide(cropState));

            m_VisualBehaviorComponent.AddMeshRenderers(GetAllMeshRenderersToShow(cropState));
            m_VisualBehaviorComponent.AddMeshFilters(GetAllMeshFiltersToShow(cropState));
        }
    }

    /// <summary>
    /// Gathers nodes from every entry that matches the stage. When nothing matches, the result is
    /// an empty list, not null.
    /// </summary>
    protected List<PlantAnimationNode> GetAnimationNodesForState(GameEnums.eCropsState cropState)
    {
        m_TempAnimationNodesList.Clear();

        for (int i = 0; i < m_AnimationDictionary.Count; i++)
        {
            if (m_AnimationDictionary[i].StateID == cropState)
            {
                m_TempAnimationNodesList.AddRange(m_AnimationDictionary[i].AnimationNodes);
            }
        }

        return m_TempAnimationNodesList;
    }

    protected List<PlantAnimationDictionary> GetAnimationDictionariesForState(GameEnums.eCropsState cropState)
    {
        m_TempAnimationDictionariesList.Clear();
        for (int i = 0; i < m_AnimationDictionary.Count; i++)
        {
            if (m_AnimationDictionary[i].StateID == cropState)
            {
                m_TempAnimationDictionariesList.Add(m_AnimationDictionary[i]);
            }
        }

        return m_TempAnimationDictionariesList;
    }

    /// <summary>
    /// Merges MeshesToShow across all entries for the stage, working through
    /// GetAnimationDictionariesForState's buffer. The hide, show-filter and hide-filter variants
    /// below follow the same pattern with their own lists.
    /// </summary>
    protected List<MeshRenderer> GetAllMeshRenderersToShow(GameEnums.eCropsState cropState)
    {
        m_TempMeshRendererList.Clear();

        List<PlantAnimationDictionary> animDictionary = GetAnimationDictionariesForState(cropState);
        for (int i = 0; i < animDictionary.Count; i++)
        {
            m_TempMeshRendererList.AddRange(animDictionary[i].MeshesToShow);
        }

        return m_TempMeshRendererList;
    }

    protected List<MeshRenderer> GetAllMeshRenderersToHide(GameEnums.eCropsState cropState)
    {
        m_TempMeshRendererList.Clear();

        List<PlantAnimationDictionary> animDictionary = GetAnimationDictionariesForState(cropState);
        for (int i = 0; i < animDictionary.Count; i++)
        {
            m_TempMeshRendererList.AddRange(animDictionary[i].MeshesToHide);
        }

        return m_TempMeshRendererList;
    }

    protected List<MeshFilter> GetAllMeshFiltersToShow(GameEnums.eCropsState cropState)
    {
        m_TempMeshFilterList.Clear();

        List<PlantAnimationDictionary> animDictionary = GetAnimationDictionariesForState(cropState);
        for (int i = 0; i < animDictionary.Count; i++)
        {
            m_TempMeshFilterList.AddRange(animDictionary[i].MeshFiltersToShow);
        }

        return m_TempMeshFilterList;
    }

    protected List<MeshFilter> GetAllMeshFiltersToHide(GameEnums.eCropsState cropState)
    {
        m_TempMeshFilterList.Clear();

        List<PlantAnimationDictionary> animDictionary = GetAnimationDictionariesForState(cropState);
        for (int i = 0; i < animDictionary.Count; i++)
        {
            m_TempMeshFilterList.AddRange(animDictionary[i].MeshFiltersToHide);
        }

        return m_TempMeshFilterList;
    }
}
