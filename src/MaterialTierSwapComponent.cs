/*
 * On Awake, replaces the renderer's material with the one set for the device's memory tier and
 * keeps the original main texture. MID and LOW each have their own replacement; any other tier, a
 * missing renderer or an empty slot leaves the renderer untouched.
 */
using UnityEngine;

public class MaterialTierSwapComponent : MonoBehaviour
{
    [SerializeField]
    private Renderer m_Renderer;
    [SerializeField]
    private Material m_NewMidRangeMaterial;
    [SerializeField]
    private Material m_NewLowRangeMaterial;

    public void Awake()
    {
        switch (ApplicationServices.Instance.BDHTierSystem.CurrentMemoryTier)
        {
            case BDHTierSystemService.eMemoryTier.MID:
                if (m_Renderer != null && m_NewMidRangeMaterial != null)
                {
                    // The texture is read before the swap, because afterwards sharedMaterial is
                    // the tier material.
                    Texture texture = m_Renderer.sharedMaterial.mainTexture;
                    m_Renderer.sharedMaterial = m_NewMidRangeMaterial;
                    // The texture is written to this renderer's own copy of the tier material,
                    // so other renderers using it keep their own textures.
                    m_Renderer.material.mainTexture = texture;
                }
                break;
            case BDHTierSystemService.eMemoryTier.LOW:
                if (m_Renderer != null && m_NewLowRangeMaterial != null)
                {
                    Texture texture = m_Renderer.sharedMaterial.mainTexture;
                    m_Renderer.sharedMaterial = m_NewLowRangeMaterial;
                    m_Renderer.material.mainTexture = texture;
                }
                break;
        }
    }
}
