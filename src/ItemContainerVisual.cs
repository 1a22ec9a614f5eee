/*
 * Draws one tray container's background and can give it a special first-container look and a
 * pulsing highlight. Init records the renderer's shared material. SetFirstContainerVisualStatus
 * switches between that material and a copy built once with a different texture, looked up by the
 * main texture's name. PlayHighlightHint creates a highlight quad with its own material, pulses
 * its alpha in yoyo loops and then fades it out. OnDestroy destroys the materials and renderer
 * this component created.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ItemContainerVisual : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Keys are main texture names and values are resource paths of the replacement texture;
    /// textures not listed never get a first-container look.
    /// </summary>
    private static readonly Dictionary<string, string> s_TextureNameToFirstVisualTexturePathDictionary = new Dictionary<string, string>
    {
        { "MetalShelf_Part_Greyscale", "Textures/ContextualTrays/Containers/MetalShelf_Top_Greyscale" }
    };

    private const float HIGHLIGHT_HINT_DURATION = 0.5f;
    private const int HIGHLIGHT_NUM_LOOPS = 5;
    private const string HIGHLIGHT_PREFAB_PATH = "Prefabs/Trays/ItemContainerVisuals/QuadHighlight";
    private static readonly Vector3 s_LocalHighlightPosition = new Vector3(0f, -0.03f, -0.1f);
    private static readonly Vector3 s_LocalHighlightScale = new Vector3(0.72f, 0.76f, 1f);

    [SerializeField]
    protected UnityEngine.Transform m_VisualContainer;
    [SerializeField]
    protected UnityEngine.Renderer m_Renderer;

    public Renderer Renderer { get { return m_Renderer; } }
    /// <summary>
    /// The copy and the highlight material belong to this component and are destroyed in OnDestroy;
    /// the shared material is only dereferenced.
    /// </summary>
    private Material m_FirstContainerMaterialCopy;
    private Material m_SharedMaterial;

    private Renderer m_HighlightRenderer = null;
    private Material m_HighlightCreatedMaterial = null;
    private Tweener m_HintTween;
    #endregion

    #region Lifecycle
    protected void OnDestroy()
    {
        ZalviMex.Destroy(m_HintTween);

        if (m_FirstContainerMaterialCopy != null)
        {
            Destroy(m_FirstContainerMaterialCopy);
        }

        if (m_HighlightRenderer != null)
        {
            Destroy(m_HighlightRenderer);
        }

        if (m_HighlightCreatedMaterial != null)
        {
            Destroy(m_HighlightCreatedMaterial);
        }

        m_SharedMaterial = null;
        m_HighlightCreatedMaterial = null;
        m_HighlightRenderer = null;
    }
    #endregion

    #region Public APIs

    public void Init(TabTrayData tabTrayData)
    {
        m_SharedMaterial = m_Renderer.sharedMaterial;
    }

    /// <summary>
    /// The copy is built only once. If the texture has no entry the copy stays null and the
    /// renderer is left as it is, whatever the argument.
    /// </summary>
    public void SetFirstContainerVisualStatus(bool isFirstVisualContainer)
    {
        if (isFirstVisualContainer && m_FirstContainerMaterialCopy == null)
        {
            TryGenerateFirstContainerVisualMaterial();
        }

        if (m_FirstContainerMaterialCopy != null)
        {
            m_Renderer.sharedMaterial = isFirstVisualContainer ? m_FirstContainerMaterialCopy : m_SharedMaterial;
        }
    }

    /// <summary>
    /// Only the first call creates and plays the highlight; later calls do nothing while it exists.
    /// Five yoyo loops of 0.5 s run alpha 0→1→0→1→0→1, ending at 1, and the completion handler then
    /// fades it to 0.
    /// </summary>
    public void PlayHighlightHint()
    {
        if (m_HighlightRenderer == null)
        {
            m_HighlightRenderer = Instantiate(Resources.Load<Renderer>(HIGHLIGHT_PREFAB_PATH));
            m_HighlightRenderer.transform.SetParent(m_Renderer.transform);
            m_HighlightRenderer.transform.localPosition = s_LocalHighlightPosition;
            m_HighlightRenderer.transform.localScale = s_LocalHighlightScale;
            m_HighlightRenderer.transform.localEulerAngles = Vector3.zero;

            // Alpha is animated on a private copy so the prefab's shared material is never
            // changed.
            m_HighlightCreatedMaterial = Instantiate(m_HighlightRenderer.sharedMaterial);
            m_HighlightRenderer.sharedMaterial = m_HighlightCreatedMaterial;
            m_HighlightCreatedMaterial.color = new Color(m_HighlightCreatedMaterial.color.r, m_HighlightCreatedMaterial.color.g, m_HighlightCreatedMaterial.color.b, 0f);

            ZalviMex.Destroy(m_HintTween);
            m_HintTween = DOTween.ToAlpha(() => m_HighlightCreatedMaterial.color, SetHighlightAlpha, 1f, HIGHLIGHT_HINT_DURATION)
                .SetEase(Ease.Linear)
                .SetLoops(HIGHLIGHT_NUM_LOOPS, LoopType.Yoyo)
                .OnComplete(OnInitialHighlightHintComplete);
        }
    }

    protected void OnInitialHighlightHintComplete()
    {
        ZalviMex.Destroy(m_HintTween);
        m_HintTween = DOTween.ToAlpha(() => m_HighlightCreatedMaterial.color, SetHighlightAlpha, 0f, HIGHLIGHT_HINT_DURATION)
            .SetEase(Ease.Linear);
    }


    protected void SetHighlightAlpha(Color color)
    {
        if (m_HighlightCreatedMaterial != null)
        {
            m_HighlightCreatedMaterial.color = color;
        }
    }
    #endregion

    #region Helper Methods

    /// <summary>
    /// Reads m_SharedMaterial's main texture name, so Init must have run and the material must have
    /// a main texture.
    /// </summary>
    protected void TryGenerateFirstContainerVisualMaterial()
    {
        string firstContainerVisualMaterialName;
        if (s_TextureNameToFirstVisualTexturePathDictionary.TryGetValue(m_SharedMaterial.mainTexture.name, out firstContainerVisualMaterialName))
        {
            Texture loadedTexture = Resources.Load<Texture>(firstContainerVisualMaterialName);
            m_FirstContainerMaterialCopy = new Material(m_SharedMaterial);
            m_FirstContainerMaterialCopy.mainTexture = loadedTexture;
        }
    }

    #endregion
}
