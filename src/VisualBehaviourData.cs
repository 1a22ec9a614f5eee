/*
 * Holds a visual's renderers and mesh data and manages per-instance copies of their materials, so
 * texture changes do not touch shared assets. Initialize makes the copies, pairing each one in
 * m_MaterialCopySlots with the renderer and slot it replaced. SetTexture and
 * SetCharacterSkinTexture build the same copies lazily when none exist, then set a texture
 * property on them. SetTexture also puts existing copies back into their recorded slots before
 * writing. Cleanup destroys the copies, after which the lazy paths rebuild them on the next call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static GameConstants;

/// <summary>
/// We big make bunch of fields that are needed to be accsessed throug multiple places(scripts
/// </summary>
[System.Serializable]
public class VisualBehaviourData
{
    #region Field

    /// <summary>
    /// Shader names whose materials carry character skin; SetCharacterSkinTexture copies and
    /// textures only materials using these.
    /// </summary>
    protected readonly List<string> CHARACTER_SHADERS_WITH_SKIN = new List<string>()
        {
            "Barbie/InGame/CharacterUV2",
            "Barbie/Custom3Lights/3LightsCharacterUV2",
            "Barbie/UI/CharacterUV2UISets",
            "Barbie/InGame/CharacterSingleUV",
            "Barbie/UI/CharacterSingleUVUI",
        };

    public GameEnums.eVisualComponentShape m_VisualComponentShape = GameEnums.eVisualComponentShape.NONE;

    public Transform m_RenderersContainer = null;
    public List<Renderer> m_Renderers = new List<Renderer>();
    public List<MeshFilter> m_MeshFilters = new List<MeshFilter>();
    public BoxCollider m_VisualBoundCollider = null;

    public bool m_IsStackable = false;

    /// <summary>
    /// Material instances created here and owned by this object; Cleanup destroys them.
    /// </summary>
    protected List<Material> m_MaterialCopies;
    // The renderer and material slot each copy was made for, in the order of m_MaterialCopies.
    protected List<KeyValuePair<Renderer, int>> m_MaterialCopySlots;

    #endregion


    #region Function

    public void Initialize()
    {
        m_MaterialCopies = new List<Material>(m_Renderers.Count);
        m_MaterialCopySlots = new List<KeyValuePair<Renderer, int>>();
        // A single on-character renderer gets every material slot copied; other visuals copy only
        // the first material of each renderer.
        if (m_Renderers.Count == 1 && m_VisualComponentShape == GameEnums.eVisualComponentShape.ON_CHARACTER)
        {
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                Material[] materials = m_Renderers[i].sharedMaterials;
                if (materials != null)
                {
                    for (int j = 0; j < materials.Length; j++)
                    {
                        Material instancedMat = new Material(materials[j]);
                        m_MaterialCopies.Add(instancedMat);
                        m_MaterialCopySlots.Add(new KeyValuePair<Renderer, int>(m_Renderers[i], j));
                    }
                }

                // The whole copy list becomes the renderer's material array; with one renderer it
                // holds exactly that renderer's slots in order, so three materials give three
                // copies at slots 0, 1 and 2.
                m_Renderers[i].sharedMaterials = m_MaterialCopies.ToArray();
            }
        }
        else
        {
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                //create a new instance of the renderer's master material, store it in our
                //cache and then swap to our copied instance.
                if (m_Renderers[i].sharedMaterial != null)
                {
                    Material instanceMat = new Material(m_Renderers[i].sharedMaterial);
                    m_Renderers[i].sharedMaterial = instanceMat;
                    m_MaterialCopies.Add(instanceMat);
                    // Slot 0 is recorded because sharedMaterial addresses a renderer's first
                    // material.
                    m_MaterialCopySlots.Add(new KeyValuePair<Renderer, int>(m_Renderers[i], 0));
                }
            }
        }
    }

    public void Cleanup()
    {
        //destroy our material copies
        if (m_MaterialCopies != null && m_MaterialCopies.Count > 0)
        {
            // Walks backwards so RemoveAt does not shift entries not yet visited; null entries are
            // skipped and removed by the Clear below.
            for (int i = m_MaterialCopies.Count - 1; i >= 0; i--)
            {
                if (m_MaterialCopies[i] != null)
                {
                    UnityEngine.Object.Destroy(m_MaterialCopies[i]);
                    m_MaterialCopies.RemoveAt(i);
                }
            }
            m_MaterialCopies.Clear();
            // Nulling the list makes the next texture call rebuild copies from the renderers'
            // current materials.
            m_MaterialCopies = null;
        }
    }

    public void SetVisualActive(bool isActive)
    {
        // Hides or shows all renderers at once through their container; without a container
        // nothing happens.
        if (m_RenderersContainer != null && m_RenderersContainer.gameObject != null)
        {
            m_RenderersContainer.gameObject.SetActive(isActive);
        }
    }

    public void SetCharacterSkinTexture(Texture texture, string textureKey = "_MainTex")
    {
        //get a copy of the shared materials each renderer currently uses.
        if (m_MaterialCopies == null || m_MaterialCopies.Count == 0)
        {
            // Copies are built only when none exist, so later calls reuse them; if Initialize
            // already made copies, their shaders decide which ones get the skin.
            m_MaterialCopies = new List<Material>(m_Renderers.Count);
            m_MaterialCopySlots = new List<KeyValuePair<Renderer, int>>();
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                for (int j = 0; j < m_Renderers[i].sharedMaterials.Length; j++)
                {
                    if (m_Renderers[i].sharedMaterials[j] != null
                        && CHARACTER_SHADERS_WITH_SKIN.Contains(m_Renderers[i].sharedMaterials[j].shader.name))
                    {
                        Material copyMaterial = new Material(m_Renderers[i].sharedMaterials[j]);

                        // Unity's sharedMaterials returns an array, so the slot is replaced in it
                        // and the array assigned back for the renderer to use the copy.
                        Material[] rendererMaterials = m_Renderers[i].sharedMaterials;
                        rendererMaterials[j] = copyMaterial;
                        m_Renderers[i].sharedMaterials = rendererMaterials;

                        m_MaterialCopies.Add(copyMaterial);
                        m_MaterialCopySlots.Add(new KeyValuePair<Renderer, int>(m_Renderers[i], j));
                    }
                }
            }
        }

        for (int i = 0; i < m_MaterialCopies.Count; i++)
        {
            // Only skin-shader materials that expose the texture key are changed; the key defaults
            // to _MainTex.
            if (CHARACTER_SHADERS_WITH_SKIN.Contains(m_MaterialCopies[i].shader.name) 
                && m_MaterialCopies[i].HasProperty(textureKey))
            {
                m_MaterialCopies[i].SetTexture(textureKey, texture);
            }
        }
    }

    public void SetTexture(Texture texture, string textureKey = "_MainTex")
    {
        //get a copy of the shared materials each renderer currently uses.
        if (m_MaterialCopies == null || m_MaterialCopies.Count == 0)
        {
            m_MaterialCopies = new List<Material>(m_Renderers.Count);
            m_MaterialCopySlots = new List<KeyValuePair<Renderer, int>>();
            for (int i = 0; i < m_Renderers.Count; i++)
            {
                for (int j = 0; j < m_Renderers[i].sharedMaterials.Length; j++)
                {
                    // Unity object truthiness skips empty or destroyed material slots, so every
                    // other material gets its own copy.
                    if (m_Renderers[i].sharedMaterials[j])
                    {
                        Material copyMaterial = new Material(m_Renderers[i].sharedMaterials[j]);

                        Material[] rendererMaterials = m_Renderers[i].sharedMaterials;
                        rendererMaterials[j] = copyMaterial;
                        m_Renderers[i].sharedMaterials = rendererMaterials;

                        m_MaterialCopies.Add(copyMaterial);
                        m_MaterialCopySlots.Add(new KeyValuePair<Renderer, int>(m_Renderers[i], j));
                    }
                }
            }
        }
        else
        {
            //make sure our renderers are using their material copies 
            //sometimes something resets this, causing the null ref when setting our texture
            for (int i = 0; i < m_MaterialCopies.Count; i++)
            {
                // Each copy goes back into the renderer slot it was made for.
                Renderer copyRenderer = m_MaterialCopySlots[i].Key;
                // The length check skips a slot that no longer exists on the renderer, such as a
                // recorded slot 2 on a renderer now holding two materials.
                if (copyRenderer != null && copyRenderer.sharedMaterials.Length > m_MaterialCopySlots[i].Value)
                {
                    Material[] rendererMaterials = copyRenderer.sharedMaterials;
                    rendererMaterials[m_MaterialCopySlots[i].Value] = m_MaterialCopies[i];
                    copyRenderer.sharedMaterials = rendererMaterials;
                }
            }
        }

        for (int i = 0; i < m_MaterialCopies.Count; i++)
        {
            // Materials lacking the property are left untouched, so one call can texture a mix of
            // shaders.
            if (m_MaterialCopies[i].HasProperty(textureKey))
            {
                m_MaterialCopies[i].SetTexture(textureKey, texture);
            }
        }
    }

    #endregion
}
