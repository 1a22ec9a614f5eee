/*
 * Hands each renderer a registered copy of a material and lets renderers with equivalent materials
 * share one copy. Copies live in m_MaterialDictionary under the material name, or under the name
 * plus "_n" when a forced copy is asked for, and each entry keeps the list of renderers using it.
 * Register and get calls first detach the requesting renderer from its previous entries through
 * CleanRendererReferences, which deletes entries left with no renderers and destroys their copies.
 * Similarity is judged by shader plus the properties listed in the inspector, using comparators
 * that Initialize must install first. A separate lookup maps tray materials to gray and shadow
 * variants.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Provides Material Instances per Renderer and re-uses similar Materials.
/// </summary>
public class MaterialProviderService : MonoBehaviour
{
    #region Constants
    /// <summary>
    /// Initial capacity of m_MaterialDictionary, not a cap; more entries are still accepted.
    /// </summary>
    protected const int MATERIAL_DICTIONARY_SIZE = 1000;
    /// <summary>
    /// Marks a copy's name as registered; AddToDictionary checks for it so the prefix is not
    /// wrapped twice.
    /// </summary>
    protected const string REGISTERED_PREFIX = "(Registered : ";
    protected const string REGISTERED_SUFFIX = ")";
    protected const float FULLY_OPAQUE_VALUE = 1.0F;
    #endregion

    #region Enums
    /// <summary>
    /// Selects which comparator in m_PropertyToComparator AreMaterialSimilar uses for a listed
    /// property.
    /// </summary>
    public enum eShaderPropertyType
    {
        FLOAT,
        VECTOR4,
        COLOR,
        TEXTURE
    }
    #endregion

    #region Structs
    /// <summary>
    /// One dictionary entry: the copy handed out, the material it was made from, and the renderers
    /// now using the copy. Because this is a struct, a value read from the dictionary is a copy,
    /// but m_RendererReferences is a list reference, so adding or removing renderers through that
    /// copy changes the list the dictionary holds.
    /// </summary>
    [Serializable]
    public struct MaterialData
    {
        #region Public Memebers
        public Material m_SharedMaterial;

        public List<Renderer> m_RendererReferences;
        #endregion

        #region Protected Members
        private Material m_OriginalMaterial;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts the renderer list with the renderer that caused the copy to be made, so a new
        /// entry never begins empty.
        /// </summary>
        public MaterialData(Material originalMaterial, Material sharedMaterial, Renderer rendererRef)
        {
            m_OriginalMaterial = originalMaterial;
            m_SharedMaterial = sharedMaterial;
            m_RendererReferences = new List<Renderer>();
            m_RendererReferences.Add(rendererRef);
        }
        #endregion

        public void SetOriginalMaterial(Material originalMaterial)
        {
            m_OriginalMaterial = originalMaterial;
        }

        public void SetSharedMaterial(Material sharedMaterial)
        {
            m_SharedMaterial = sharedMaterial;
        }

        public Material GetSharedMaterial()
        {
            return m_SharedMaterial;
        }
        #region Public Methods
        /// <summary>
        /// Destroys the shared copy and empties the renderer list; used once an entry has no
        /// renderers left and when the service shuts down, so the shared material must not be
        /// handed out afterwards.
        /// </summary>
        public void CleanUp()
        {
            if (m_SharedMaterial != null)
            {
                Destroy(m_SharedMaterial);
            }

            if (m_RendererReferences != null)
            {
                m_RendererReferences.Clear();
                m_RendererReferences = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// One inspector entry naming a shader property and the kind of value to compare when deciding
    /// whether two materials are similar.
    /// </summary>
    [Serializable]
    public class ShaderProperty
    {
        [SerializeField]
        protected string m_ProperyID;

        [SerializeField]
        protected eShaderPropertyType m_PropertyType;

        #region Properties
        public string PropertyID
        {
            get { return m_ProperyID; }
        }

        public eShaderPropertyType PropertyType
        {
            get { return m_PropertyType; }
        }
        #endregion
    }

    /// <summary>
    /// Groups a material with its gray and shadow variants; any one of the three identifies the
    /// group.
    /// </summary>
    [Serializable]
    public class TrayRenderingMaterial
    {
        public Material m_OriginalMaterial;
        public Material m_GrayMaterial;
        public Material m_ShadowMaterial;

        public bool ContainsMaterial(Material material)
        {
            return m_OriginalMaterial == material || m_GrayMaterial == material || m_ShadowMaterial == material;
        }

        /// <summary>
        /// NORMAL and any style not listed fall back to the original material.
        /// </summary>
        public Material GetTrayMaterial(GameEnums.eTrayRenderingStyle renderingStyle)
        {
            switch (renderingStyle)
            {
                case GameEnums.eTrayRenderingStyle.GRAY:
                    return m_GrayMaterial;

                case GameEnums.eTrayRenderingStyle.SHADOW:
                    return m_ShadowMaterial;

                case GameEnums.eTrayRenderingStyle.NORMAL:
                default:
                    return m_OriginalMaterial;
            }
        }
    }
    #endregion

    #region Editor Inspector Members

    #region Material Re-Use Group
    /// <summary>
    /// Checked by AreMaterialSimilar after the shader test; an empty list means any two materials
    /// with the same shader count as similar.
    /// </summary>
    [Header("Material Re-Use Matching Properties")]
    [SerializeField]
    protected List<ShaderProperty> m_MatchingProperties = new List<ShaderProperty>();
    #endregion

    #region Tray Lighting Conversion Materials
    [Header("Tray Materials Conversion")]
    [SerializeField]
    protected List<TrayRenderingMaterial> m_TrayMaterialList = new List<TrayRenderingMaterial>();
    #endregion

    #endregion

    #region Protected Members
    /// <summary>
    /// Filled by Initialize; AreMaterialSimilar indexes it directly, so a property type missing
    /// here throws KeyNotFoundException.
    /// </summary>
    protected Dictionary<eShaderPropertyType, Func<string, Material, Material, bool>> m_PropertyToComparator = new Dictionary<eShaderPropertyType, Func<string, Material, Material, bool>>();

    /// <summary>
    /// Key is the source material name, or name_index for forced copies numbered by
    /// GetNextMaterialIndex.
    /// </summary>
    protected Dictionary<string, MaterialData> m_MaterialDictionary = new Dictionary<string, MaterialData>(MATERIAL_DICTIONARY_SIZE);

    /// <summary>
    /// Scratch lists reused by CleanRendererReferences and GetMaterialDatasLinkedWithRenderer so no
    /// list is allocated per call; they are cleared before and after use.
    /// </summary>
    private List<MaterialData> m_MaterialDatasToRemove = new List<MaterialData>();
    private List<MaterialData> m_MaterialDataSearchList = new List<MaterialData>();
    private List<string> m_KeysToRemove = new List<string>();
    #endregion

    #region Unity Methods
    /// <summary>
    /// Destroys every registered copy when this component is destroyed.
    /// </summary>
    protected void OnDestroy()
    {
        TryCleanUp();
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Must run once before any similarity lookup; a second call throws ArgumentException because
    /// Dictionary.Add rejects a key that is already present.
    /// </summary>
    public void Initialize()
    {
        m_PropertyToComparator.Add(eShaderPropertyType.FLOAT, CompareFloat);
        m_PropertyToComparator.Add(eShaderPropertyType.COLOR, CompareColor);
        m_PropertyToComparator.Add(eShaderPropertyType.VECTOR4, CompareVector4);
        m_PropertyToComparator.Add(eShaderPropertyType.TEXTURE, CompareTexture);
    }

    public void InitializeTrayLighting()
    {
        // Always Conver the new Tray Lighting
        InitializeTrayMaterials();
    }

    /// <summary>
    /// A name not yet in the dictionary gets a new copy under the bare name (index -1). A known
    /// name either gets a further numbered copy when forceNewCopy is set, or returns the existing
    /// copy after adding requestingRenderer to its users. Cleaning first detaches the renderer from
    /// what it used before, which may destroy that earlier copy.
    /// </summary>
    public Material RegisterMaterialToDictionary(Material material, bool forceNewCopy, Renderer requestingRenderer, bool cleanRendererReferences = true)
    {
        string materialName = material.name;
        int materialIndex = -1;

        if (cleanRendererReferences)
        {
            CleanRendererReferences(requestingRenderer);
        }

        if (m_MaterialDictionary.ContainsKey(materialName))
        {
            if (forceNewCopy)
            {
                // Example: with keys "Wood" and "Wood_2" present the index is 3, so the new key is
                // "Wood_3".
                materialIndex = GetNextMaterialIndex(materialName);
                return AddToDictionary(material, materialName, materialIndex, requestingRenderer);
            }
            else
            {
                if (!m_MaterialDictionary[materialName].m_RendererReferences.Contains(requestingRenderer))
                {
                    m_MaterialDictionary[materialName].m_RendererReferences.Add(requestingRenderer);
                }
                return m_MaterialDictionary[materialName].GetSharedMaterial();
            }
        }

        return AddToDictionary(material, materialName, materialIndex, requestingRenderer);
    }

    /// <summary>
    /// Reuses an equivalent registered copy when there is one; otherwise forces a fresh copy even
    /// if the name is already registered.
    /// </summary>
    public Material TryRegisterSimilarMaterialToDictionary(Material material, Renderer requestingRenderer, bool cleanRendererReferences = true)
    {
        Material similarMaterial = GetSimilarMaterial(material, requestingRenderer, cleanRendererReferences);
        if (similarMaterial != null)
        {
            return similarMaterial;
        }
        
        return RegisterMaterialToDictionary(material, true, requestingRenderer, cleanRendererReferences);
    }

    /// <summary>
    /// Looks up by exact name only and returns null for an unregistered name without registering
    /// it. Old references are cleaned only when the renderer is not already attached to this entry,
    /// so asking again for the same material leaves its entry intact.
    /// </summary>
    public Material GetMaterial(Material material, Renderer requestingRenderer, bool cleanRendererReferences = true)
    {
        string materialName = material.name;

        if (cleanRendererReferences && !(m_MaterialDictionary.ContainsKey(materialName) && m_MaterialDictionary[materialName].m_RendererReferences.Contains(requestingRenderer)))
        {
            CleanRendererReferences(requestingRenderer);
        }

        if (m_MaterialDictionary.ContainsKey(materialName))
        {
            if (!m_MaterialDictionary[materialName].m_RendererReferences.Contains(requestingRenderer))
            {
                m_MaterialDictionary[materialName].m_RendererReferences.Add(requestingRenderer);
            }
            return m_MaterialDictionary[materialName].GetSharedMaterial();
        }

        return null;
    }

    /// <summary>
    /// Returns the first registered copy, in dictionary enumeration order, that AreMaterialSimilar
    /// accepts, or null. When the match is a different object than material, the renderer is
    /// detached from its old entries except those where it is the only user (false is passed), then
    /// attached to every entry whose shared copy is the match. When material is itself the matching
    /// copy, nothing is cleaned or attached.
    /// </summary>
    public Material GetSimilarMaterial(Material material, Renderer requestingRenderer, bool cleanRendererReferences = true)
    {
        Material similarMaterial = GetMaterialBasedOnSpecifications(material, requestingRenderer);

        if (similarMaterial != null && material != similarMaterial)
        {
            if (cleanRendererReferences)
            {
                CleanRendererReferences(requestingRenderer, false);
            }

            foreach (KeyValuePair<string, MaterialData> theKeyValuePair in m_MaterialDictionary)
            {
                if (theKeyValuePair.Value.GetSharedMaterial() == similarMaterial)
                {
                    if (!theKeyValuePair.Value.m_RendererReferences.Contains(requestingRenderer))
                    {
                        theKeyValuePair.Value.m_RendererReferences.Add(requestingRenderer);
                    }
                }
            }
        }

        return similarMaterial;
    }

    /// <summary>
    /// Returns material unchanged when it belongs to no tray group.
    /// </summary>
    public Material GetTrayMaterial(Material material, GameEnums.eTrayRenderingStyle renderingStyle)
    {
        TrayRenderingMaterial trayRenderingMaterial = GetTrayRenderingMaterial(material);
        if (trayRenderingMaterial != null)
        {
            return trayRenderingMaterial.GetTrayMaterial(renderingStyle);
        }

        return material;
    }

    /// <summary>
    /// Destroys every registered copy and sets all collections to null, so any later register, get
    /// or clean call on this service throws NullReferenceException; the null checks let a second
    /// call pass without effect.
    /// </summary>
    public void TryCleanUp()
    {
        if (m_PropertyToComparator != null)
        {
            m_PropertyToComparator.Clear();
            m_PropertyToComparator = null;
        }

        if (m_MaterialDictionary != null)
        {
            foreach (KeyValuePair<string, MaterialData> theKeyPair in m_MaterialDictionary)
            {
                theKeyPair.Value.CleanUp();
            }

            m_MaterialDictionary.Clear();
            m_MaterialDictionary = null;
        }

        // CleanRendererReferences empties these scratch lists at the end of each call, so these
        // loops usually find nothing.
        if (m_MaterialDatasToRemove != null && m_MaterialDatasToRemove.Count > 0)
        {
            for (int theIndex = m_MaterialDatasToRemove.Count - 1; theIndex >= 0; theIndex--)
            {
                m_MaterialDatasToRemove[theIndex].CleanUp();
                m_MaterialDatasToRemove.RemoveAt(theIndex);
            }

            m_MaterialDatasToRemove.Clear();
            m_MaterialDatasToRemove = null;
        }

        if (m_MaterialDataSearchList != null && m_MaterialDataSearchList.Count > 0)
        {
            for (int theIndex = m_MaterialDataSearchList.Count - 1; theIndex >= 0; theIndex--)
            {
                m_MaterialDataSearchList[theIndex].CleanUp();
                m_MaterialDataSearchList.RemoveAt(theIndex);
            }

            m_MaterialDataSearchList.Clear();
            m_MaterialDataSearchList = null;
        }

        if (m_KeysToRemove != null)
        {
            m_KeysToRemove.Clear();
            m_KeysToRemove = null;
        }
    }

    /// <summary>
    /// Detaches renderer from every entry that lists it; entries left with no renderers are removed
    /// from the dictionary and their copies destroyed. With processUniqueRendererData false,
    /// entries whose only user is renderer are skipped, and every other entry keeps at least one
    /// renderer, so nothing is removed in that mode.
    /// </summary>
    public void CleanRendererReferences(Renderer renderer, bool processUniqueRendererData = true)
    {
        // searchList is the m_MaterialDataSearchList field itself, not a new list, which is why it
        // is cleared at the end.
        List<MaterialData> searchList = GetMaterialDatasLinkedWithRenderer(renderer);
        m_KeysToRemove.Clear();
        m_MaterialDatasToRemove.Clear();

        foreach (MaterialData theData in searchList)
        {
            if (theData.m_RendererReferences.Count == 1 && !processUniqueRendererData)
            {
                continue;
            }
            // Removing through the struct copy works because the list is the same instance the
            // dictionary's stored value holds.
            theData.m_RendererReferences.Remove(renderer);
            if (theData.m_RendererReferences.Count == 0)
            {
                // Add to removal list
                m_MaterialDatasToRemove.Add(theData);
            }
        }

        // Cross reference to find which keys are attached to the data we want to remove
        foreach (KeyValuePair<string, MaterialData> theKeyValuePair in m_MaterialDictionary)
        {
            // Contains compares struct field values, so a key matches when its entry holds the
            // same materials and the same renderer list instance.
            if (m_MaterialDatasToRemove.Contains(theKeyValuePair.Value))
            {
                m_KeysToRemove.Add(theKeyValuePair.Key);
            }
        }

        // Keys are collected first and removed afterwards because a Dictionary cannot be modified
        // while it is being enumerated.
        foreach(string theKey in m_KeysToRemove)
        {
            m_MaterialDictionary.Remove(theKey);
        }
        
        // Copies are destroyed only after their keys are gone, so the dictionary is not left
        // holding entries whose copy is destroyed.
        foreach(MaterialData theData in m_MaterialDatasToRemove)
        {
            theData.CleanUp();
        }

        // Clear Cache
        searchList.Clear();
        m_KeysToRemove.Clear();
        m_MaterialDatasToRemove.Clear();
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Linear scan over all entries that returns the first accepted one; requestingRenderer takes
    /// no part in the match.
    /// </summary>
    protected Material GetMaterialBasedOnSpecifications(Material material, Renderer requestingRenderer)
    {
        foreach (KeyValuePair<string, MaterialData> theKeyValuePair in m_MaterialDictionary)
        {
            // Check Material Specifics Here
            if (AreMaterialSimilar(material, theKeyValuePair.Value.GetSharedMaterial()))
            {
                MaterialData materialData = theKeyValuePair.Value;
                return materialData.GetSharedMaterial();
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the shared scratch list, so a second call overwrites the result of the first.
    /// </summary>
    protected List<MaterialData> GetMaterialDatasLinkedWithRenderer(Renderer renderer)
    {
        m_MaterialDataSearchList.Clear();

        foreach (KeyValuePair<string, MaterialData> theKeyValuePair in m_MaterialDictionary)
        {
            if (theKeyValuePair.Value.m_RendererReferences.Contains(renderer))
            {
                m_MaterialDataSearchList.Add(theKeyValuePair.Value);
            }
        }

        return m_MaterialDataSearchList;
    }

    /// <summary>
    /// Different shaders never match. For each listed property, presence on both means the
    /// comparator for its type must pass, presence on only one means no match, and absence on both
    /// is skipped. Example: with _Color and _MainTex listed, two materials of one shader with equal
    /// colors but different textures are not similar.
    /// </summary>
    protected bool AreMaterialSimilar(Material source, Material current)
    {
        if (source.shader != current.shader)
        {
            return false;
        }
        
        for (int theIndex = 0; theIndex < m_MatchingProperties.Count; theIndex++)
        {
            string propertyID = m_MatchingProperties[theIndex].PropertyID;

            bool sourceHasProperty = source.HasProperty(propertyID);
            bool currentHasProperty = current.HasProperty(propertyID);

            // if both Material has property, compare if the two values are similar
            if (sourceHasProperty && currentHasProperty)
            {
                if(!m_PropertyToComparator[m_MatchingProperties[theIndex].PropertyType](propertyID, source, current))
                {
                    return false;
                }
            }
            // if one has a property and the other one doesn't.
            else if ((sourceHasProperty && !currentHasProperty) || (!sourceHasProperty && currentHasProperty))
            {
                return false;
            }
            // else don't check, property not present
        }
        
        return true;
    }

    /// <summary>
    /// Exact float equality, so 0.5 and 0.5001 count as different.
    /// </summary>
    protected bool CompareFloat(string propertyId, Material source, Material current)
    {
        float mainValue = source.GetFloat(propertyId);
        float compareValue = current.GetFloat(propertyId);

        return mainValue == compareValue;
    }

    protected bool CompareVector4(string propertyId, Material source, Material current)
    {
        Vector4 mainValue = source.GetVector(propertyId);
        Vector4 compareValue = current.GetVector(propertyId);

        return mainValue == compareValue;
    }

    protected bool CompareColor(string propertyId, Material source, Material current)
    {
        // Color value check
        Color mainValue = source.GetColor(propertyId);
        Color compareValue = current.GetColor(propertyId);

        return mainValue == compareValue;
    }

    /// <summary>
    /// Holding the same texture asset is not enough; tiling and offset must match as well.
    /// </summary>
    protected bool CompareTexture(string propertyId, Material source, Material current)
    {
        // Textures Value Check
        Texture mainValue = source.GetTexture(propertyId);
        Texture compareValue = current.GetTexture(propertyId);

        return mainValue == compareValue && CompareTextureScaling(propertyId, source, current); // texture Scale & Offset
    }

    protected bool CompareTextureScaling(string propertyId, Material source, Material current)
    {
        Vector2 mainTexOffset = source.GetTextureOffset(propertyId);
        Vector2 compareTexOffset = current.GetTextureOffset(propertyId);
        Vector2 mainTexScale = source.GetTextureScale(propertyId);
        Vector2 compareTexScale = current.GetTextureScale(propertyId);

        return mainTexOffset == compareTexOffset && mainTexScale == compareTexScale;
    }

    protected bool CompareFloatValue(string propertyId, Material source, float value)
    {
        float mainValue = source.GetFloat(propertyId);

        return mainValue == value;
    }

    protected bool CompareVector4Value(string propertyId, Material source, Vector4 value)
    {
        Vector4 mainValue = source.GetVector(propertyId);

        return mainValue == value;
    }

    protected bool CompareColorValue(string propertyId, Material source, Color value)
    {
        // Color value check
        Color mainValue = source.GetColor(propertyId);
        return mainValue == value;
    }

    protected bool CompareTextureValue(string propertyId, Material source, Texture value)
    {
        // Textures Value Check
        Texture mainValue = source.GetTexture(propertyId);
        return mainValue == value;
    }

    /// <summary>
    /// Scans keys that contain materialID as a substring and returns one more than the largest
    /// trailing number found, 0 when only keys without digits match, or -1 when no key matches. The
    /// right-to-left regex picks the last run of digits in a key. Example: for "Tile01" with keys
    /// "Tile01" and "Tile01_4", "Tile01" parses as 1 giving 2 and "Tile01_4" gives 5, so the result
    /// is 5.
    /// </summary>
    protected int GetNextMaterialIndex(string materialID)
    {
        int materialIndex = -1;
        foreach (KeyValuePair<string, MaterialData> theKeyValuePair in m_MaterialDictionary)
        {
            if (theKeyValuePair.Key.Contains(materialID))
            {
                // Parse the string value
                string materialIDValue = System.Text.RegularExpressions.Regex.Match(theKeyValuePair.Key, "\\d+", System.Text.RegularExpressions.RegexOptions.RightToLeft).Value;
                
                int value;
                if (int.TryParse(materialIDValue, out value))
                {
                    materialIndex = Mathf.Max(value + 1, materialIndex);
                }
                else
                {
                    materialIndex = Mathf.Max(0, materialIndex);
                }
            }
        }

        return materialIndex;
    }

    /// <summary>
    /// Makes a new Material from material, names it after the key, and stores it with the source
    /// and the first renderer. Dictionary.Add throws ArgumentException for an existing key; callers
    /// use the bare name only for unknown names and a computed index otherwise.
    /// </summary>
    protected Material AddToDictionary(Material material, string materialID,int keyIndex, Renderer requestingRenderer)
    {
        // Convert to Key
        string materialKey = CreateKey(materialID, keyIndex);

        Material registeredMaterial = new Material(material);

        // When the copy's name already holds the prefix, the bare key is used so the prefix is not
        // nested; otherwise key "Wood_1" gives "(Registered : Wood_1)".
        if(!registeredMaterial.name.Contains(REGISTERED_PREFIX))
        {
            registeredMaterial.name = REGISTERED_PREFIX + materialKey + REGISTERED_SUFFIX;
        }

        else
        {
            registeredMaterial.name =  materialKey;
        }

        // Register
        m_MaterialDictionary.Add(materialKey, new MaterialData(material, registeredMaterial, requestingRenderer));

        return registeredMaterial;
    }

    /// <summary>
    /// Index -1 means the unnumbered key: ("Wood", -1) gives "Wood", ("Wood", 3) gives "Wood_3".
    /// </summary>
    protected string CreateKey(string materialName, int index)
    {
        if (index != -1)
        {
            return materialName + "_" + index;
        }
        else
        {
            return materialName;
        }
    }

    /// <summary>
    /// Passes the original and gray material of every tray group to the lighting service; shadow
    /// materials are not passed.
    /// </summary>
    protected void InitializeTrayMaterials()
    {
        for (int theIndex = 0; theIndex < m_TrayMaterialList.Count; theIndex++)
        {
            TrayRenderingMaterial trayRenderingMaterial = m_TrayMaterialList[theIndex];

            GameServices.Instance.HouseLightingService.ApplyTrayLightToMaterial(trayRenderingMaterial.m_OriginalMaterial);
            GameServices.Instance.HouseLightingService.ApplyTrayLightToMaterial(trayRenderingMaterial.m_GrayMaterial);
        }
    }

    /// <summary>
    /// Returns the first group holding material in any of its three slots, or null.
    /// </summary>
    protected TrayRenderingMaterial GetTrayRenderingMaterial(Material material)
    {
        for (int theIndex = 0; theIndex < m_TrayMaterialList.Count; theIndex++)
        {
            TrayRenderingMaterial trayRenderingMaterial = m_TrayMaterialList[theIndex];
            if (trayRenderingMaterial.ContainsMaterial(material))
            {
                return trayRenderingMaterial;
            }
        }

        return null;
    }
    #endregion
}
