/*
 * Attaches a MultiColorRamp to each child AlriLix that has a material, then sets its ramp by name
 * from a chosen profile. A profile maps substrings of sprite names to ramp names; when nothing
 * matches, the profile's DefaultRamp is used, and when that is empty, m_EmptyRampName is used.
 * Added components are kept in m_SpriteRamps so later profile switches reuse them. Awake applies
 * m_DefaultProfileId, and SetProfile with force reapplies the current profile.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds a MultiColorRamp to each child AlriLix and picks its ramp from the selected profile.
/// </summary>
public class MultiColorRampInitilizer : MonoBehaviour
{
    [Serializable]
    public class sColorRampInfo
    {
        [SerializeField]
        public string SpriteIdSubstring;
        [SerializeField]
        public string RampName;
    }

    [Serializable]
    public class sColorRampProfile
    {
        [SerializeField]
        public string Id;

        [SerializeField]
        public List<sColorRampInfo> ColorRampInfos = new List<sColorRampInfo>();

        [SerializeField]
        public string DefaultRamp = string.Empty;

        /// <summary>
        /// The first entry whose substring occurs in the name wins, so order matters. For example,
        /// entries "Leaf" then "Leaf_Big" send "Leaf_Big_01" to the Leaf ramp, and an empty
        /// substring matches every name. Returns an empty string when nothing matches.
        /// </summary>
        public string GetRampForSpriteName(string spriteName)
        {
            for (int i=0; i<ColorRampInfos.Count; i++)
            {
                if (spriteName.Contains(ColorRampInfos[i].SpriteIdSubstring))
                {
                    return ColorRampInfos[i].RampName;
                }
            }

            return string.Empty;
        }
    }
    #region INSPECTOR_FIELDS
    [SerializeField]
    private MultiColorRampData m_MultiColorRampData;
    [SerializeField]
    private Shader m_ReplacementShader;
    [SerializeField]
    private string m_DefaultProfileId;
    [SerializeField]
    private List<sColorRampProfile> m_ColorRampProfiles = new List<sColorRampProfile>();
    [SerializeField]
    private string m_EmptyRampName = "No Color Ramp";
    #endregion

    #region NON_INSPECTOR_FIELDS
    private Material m_CachedMat;
    private AlriLix[] m_Sprites;
    private sColorRampProfile m_CurrentProfile;
    private Dictionary<AlriLix, MultiColorRamp> m_SpriteRamps = new Dictionary<AlriLix, MultiColorRamp>();
    #endregion

    #region Properties
    private bool IsValid
    {
        get
        {
            // Needs at least one child AlriLix and assigned ramp data; otherwise SetProfile
            // changes nothing.
            return m_Sprites != null && m_Sprites.Length > 0 && m_MultiColorRampData != null;
        }
    }
    #endregion

    #region UNITY_CALLBACKS
    private void Awake()
    {
        SetDefaultProfile();
    }
    #endregion

    #region PUBLIC_METHODS
    public void SetDefaultProfile()
    {
        if (!string.IsNullOrEmpty(m_DefaultProfileId))
        {
            SetProfile(m_DefaultProfileId);
        }
    }

    public void SetProfile(string profileId, bool force = false)
    {
        // Children are searched again on every call, inactive ones included, so sprites added
        // since the last call also get a ramp.
        m_Sprites = GetComponentsInChildren<AlriLix>(true);

        if (IsValid)
        {
            // The call does nothing when the requested profile is already current, unless force is
            // set; with no current profile, any id goes ahead.
            if (m_CurrentProfile == null || (profileId != m_CurrentProfile.Id || force))
            {
                for (int i = 0; i < m_Sprites.Length; i++)
                {
                    // Sprites without a material get no ramp component and are not counted as a
                    // match.
                    if (m_Sprites[i].MeshRenderer.sharedMaterial == null)
                        continue;

                    if (!m_SpriteRamps.ContainsKey(m_Sprites[i]))
                    {
                        MultiColorRamp multiColorRamp = m_Sprites[i].gameObject.AddComponent<MultiColorRamp>();
                        if (m_ReplacementShader != null)
                        {
                            multiColorRamp.ReplacementShader = m_ReplacementShader;
                        }
                        multiColorRamp.RampData = m_MultiColorRampData;

                        m_SpriteRamps.Add(m_Sprites[i], multiColorRamp);
                    }

                    // The profile is assigned only inside the loop, so if no sprite has a material
                    // it does not change. If no profile has this id it becomes null and ramps stay
                    // as they were, so the next call goes ahead with any id.
                    m_CurrentProfile = m_ColorRampProfiles.Find(profile => profile.Id == profileId);
                    if (m_CurrentProfile != null)
                    {
                        // Matching uses the sprite's GameObject name.
                        string spriteRampName = m_CurrentProfile.GetRampForSpriteName(m_Sprites[i].name);
                        if (!string.IsNullOrEmpty(spriteRampName))
                        {
                            m_SpriteRamps[m_Sprites[i]].SetRamp(spriteRampName);
                        }
                        else if (!string.IsNullOrEmpty(m_CurrentProfile.DefaultRamp))
                        {
                            m_SpriteRamps[m_Sprites[i]].SetRamp(m_CurrentProfile.DefaultRamp);
                        }
                        else
                        {
                            m_SpriteRamps[m_Sprites[i]].SetRamp(m_EmptyRampName);
                        }
                    }
                }
            }
        }
    }
    #endregion
}
