/*
 * Decides per feature whether it is on, from a serialized list of feature entries that each carry
 * platform tags. Init must run before any query: it recomputes every entry's state, and until then
 * each state reads NONE because the state field is not serialized. GetFeatureState then returns
 * the stored state of the first entry whose type matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FeatureByPlatformService : MonoBehaviour 
{
    public enum ePlatformType
    {
        NONE,
        ALL,
        IOS,
        ANDROID,
        AMAZON
    }

    public enum eFeatureState
    {
        NONE,
        ENABLED,
        DISABLED
    }
    
    public enum eFeatureType
    {
        NONE,
        BATHROOM_CONTENT,
        GARDEN_CONTENT
    }

    [Serializable]
    public class FeatureData
    {
        [SerializeField] private eFeatureType                       m_FeatureType           = eFeatureType.NONE;
        /// <summary>
        /// Not serialized, so after loading it holds NONE until UpdateFeatureState runs.
        /// </summary>
        private eFeatureState                                       m_FeatureState          = eFeatureState.NONE;
        
        [SerializeField] private List<ePlatformType>                m_EnabledPlatformTypes  = new List<ePlatformType>();
    
        public eFeatureType                                         FeatureType             { get { return m_FeatureType; } }
        public eFeatureState                                        FeatureState            { get { return m_FeatureState; } }

        /// <summary>
        /// Copies the platform list, so later changes to the caller's list do not reach this entry.
        /// </summary>
        public FeatureData                                          (eFeatureType featureType, List<ePlatformType> platformTypes)
        {
            m_FeatureType           = featureType;
            m_EnabledPlatformTypes  = new List<ePlatformType>(platformTypes);
        }

        public void                                                 UpdateFeatureState  ()
        {
            // Starts from DISABLED, so only an ALL or ANDROID tag turns the feature on; a list
            // holding only IOS or AMAZON, or an empty list, leaves it DISABLED.
            m_FeatureState = eFeatureState.DISABLED;

            if (m_EnabledPlatformTypes.Contains(ePlatformType.ALL))
            {
                m_FeatureState = eFeatureState.ENABLED;
            }
            if (m_EnabledPlatformTypes.Contains(ePlatformType.ANDROID))
            {
                m_FeatureState = eFeatureState.ENABLED;
            }
        }
    }

    [SerializeField, Header("Feature Data")] 
    private List<FeatureData>                                                   m_FeatureDatas = new List<FeatureData>();

    //----------------------------------------------------
    // Public Methods
    //----------------------------------------------------
    public void                                             Init                ()
    {
        UpdateAllFeatureDatas();
    }

    public eFeatureState                                   GetFeatureState     (eFeatureType featureType)
    {
        // Linear scan in list order; when one type has several entries, only the first is ever
        // read.
        for (int i = 0; i < m_FeatureDatas.Count; i++)
        {
            if (m_FeatureDatas[i].FeatureType == featureType)
            {
                return m_FeatureDatas[i].FeatureState;
            }
        }

        // A type with no entry is reported as DISABLED rather than NONE.
        return eFeatureState.DISABLED;
    }


    //----------------------------------------------------
    // Private Methods
    //----------------------------------------------------
    private void                                            UpdateAllFeatureDatas       ()
    {
        for (int i = 0; i < m_FeatureDatas.Count; i++)
        {
            m_FeatureDatas[i].UpdateFeatureState();
        }
    }
}
