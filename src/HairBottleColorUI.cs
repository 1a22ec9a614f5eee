/*
 * Gives each hair color bottle its own copies of its materials, so its ramp texture can change
 * without touching the shared assets. Init clones the material of every primary and secondary
 * renderer once and swaps in a shader found by name when one is found. It can also fill the ramp
 * from the hair coloration service, and it records the copies. The color setters call Init lazily,
 * then write the ramp texture onto the per-instance materials. OnDestroy destroys the copies and
 * clears the static shader cache.
 */
using System.Collections.Generic;
using UnityEngine;

public class HairBottleColorUI : MonoBehaviour
{
    protected const string RAMP_TEX_SHADER_KEY = "_RampTex";

    /// <summary>
    /// Shared by all instances and looked up once. It is null when the shader is not found, in
    /// which case the copied materials keep their own shader.
    /// </summary>
    protected static Shader COLOR_RAMP_UNLIT_BLEND_COLOR_STENCIL_CULL_SHADER;

    [SerializeField]
    protected List<MeshRenderer> m_PrimaryRenderers;
    [SerializeField]
    protected List<MeshRenderer> m_SecondaryRenderers;

    /// <summary>
    /// Materials created in CopyMaterials. This component owns them and destroys them in OnDestroy.
    /// </summary>
    protected List<Material> m_CopiedMaterials;
    protected bool m_WasInitialized;

    //####################### PUBLIC METHODS ##########################//
    public void OnDestroy()
    {
        if (m_CopiedMaterials != null)
        {
            for (int i = 0; i < m_CopiedMaterials.Count; i++)
            {
                Destroy(m_CopiedMaterials[i]);
                m_CopiedMaterials[i] = null;
            }
            m_CopiedMaterials.Clear();
        }

        if (COLOR_RAMP_UNLIT_BLEND_COLOR_STENCIL_CULL_SHADER != null)
        {
            COLOR_RAMP_UNLIT_BLEND_COLOR_STENCIL_CULL_SHADER = null;
        }
    }

    public void Init(bool initColors)
    {
        if (m_WasInitialized)
        {
            return;
        }

        GetColorRampStencilCullShader();
        m_CopiedMaterials = new List<Material>();

        CopyMaterials(m_PrimaryRenderers, initColors);
        CopyMaterials(m_SecondaryRenderers, initColors);

        m_WasInitialized = true;
    }

    public void ChangePrimaryColor(Texture tex)
    {
        if (m_WasInitialized == false)
        {
            Init(false);
        }

        // Init replaced each sharedMaterial with a per-instance copy, so writing to sharedMaterial
        // here changes only this bottle.
        for (int i = 0; i < m_PrimaryRenderers.Count; i++)
        {
            m_PrimaryRenderers[i].sharedMaterial.SetTexture(RAMP_TEX_SHADER_KEY, tex);
        }
    }

    public void ChangeSecondaryColor(Texture tex)
    {
        if (m_WasInitialized == false)
        {
            Init(false);
        }

        for (int i = 0; i < m_SecondaryRenderers.Count; i++)
        {
            m_SecondaryRenderers[i].sharedMaterial.SetTexture(RAMP_TEX_SHADER_KEY, tex);
        }
    }

    //####################### PROTECTED METHODS ##########################//
    protected void GetColorRampStencilCullShader()
    {
        if (COLOR_RAMP_UNLIT_BLEND_COLOR_STENCIL_CULL_SHADER == null)
        {
            COLOR_RAMP_UNLIT_BLEND_COLOR_STENCIL_CULL_SHADER = Shader.Find("Ralvovik/ColorRampUnlitBlendColorStencilCull");
        }
    }

    //####################### PRIVATE METHODS ##########################//
    private void CopyMaterials(List<MeshRenderer> renderers, bool initColors)
    {
        for (int i = 0; i < renderers.Count; i++)
        {
            Material material = new Material(renderers[i].sharedMaterial);
            if (COLOR_RAMP_UNLIT_BLEND_COLOR_STENCIL_CULL_SHADER != null &&
                material.shader != COLOR_RAMP_UNLIT_BLEND_COLOR_STENCIL_CULL_SHADER)
            {
                material.shader = COLOR_RAMP_UNLIT_BLEND_COLOR_STENCIL_CULL_SHADER;
            }

            if (initColors)
            {
                // The ramp is looked up by this GameObject's name. The color tray data sets that
                // name to the item id before calling Init.
                Texture rampTexture = ApplicationServices.Instance.CharacterHairColorationService.GetHairTexture(gameObject.name);
                material.SetTexture(RAMP_TEX_SHADER_KEY, rampTexture);
            }

            m_CopiedMaterials.Add(material);
            renderers[i].sharedMaterial = material;
        }
    }
}
