/*
 * Runs a bubble-foam customization on a character, where one color drives the foam renderer, every
 * mask renderer and the bubble particle start color through the coloration service's
 * shared-material path. Load reads the saved mask color into m_BubbleMaskColor. Initialize applies
 * that color and hides the foam. Save reads the color back from the first mask's shared material
 * and returns it in a reused Hashtable. Dragging shows the foam and restarts the bubble particles.
 * Ending the drag spawns a transformation effect at this object's position and stops particle
 * emission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleFoamCharacterCustomizationComponent : CharacterCustomizationComponent
{
    private const string FOAM_COLOR_PROPERTY = "_TintColor";
    private const string COLOR_PROPERTY = "_OverrideColor";
    private const string COLOR_OVERRIDE_RATIO = "_ColorOverrideRatio";
    private const string SAVE_BUBBLE_MASK_COLOR_KEY = "ColorMaskName";

    [SerializeField] [Header("Foam and Mask Properties")]
    protected MeshRenderer m_FoamMeshRenderer;
    [SerializeField]
    protected List<MeshRenderer> m_MaskMeshRenderers = new List<MeshRenderer>();

    [Header("Bubble Particle Effect")] [SerializeField]
    protected ParticleSystem m_BubbleParticleEffect;

    /// <summary>
    /// Written by Load and Save and pushed to all renderers by Initialize; if no saved key was
    /// found it keeps the default Color value.
    /// </summary>
    private Color m_BubbleMaskColor;

    /// <summary>
    /// Both tables are reused and cleared on every Save, so each call returns the same instance and
    /// a caller holding an earlier result sees it overwritten.
    /// </summary>
    protected Hashtable m_SaveHashTable = new Hashtable();
    protected Hashtable m_SaveColorHashTable = new Hashtable();

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_SaveHashTable.Clear();
        m_SaveHashTable = null;

        m_SaveColorHashTable.Clear();
        m_SaveColorHashTable = null;
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Applies the color while the foam stays hidden until the next OnDragBegin.
        SetColor(m_BubbleMaskColor);
        m_FoamMeshRenderer.enabled = false;
    }

    public override void Load(Hashtable content)
    {
        base.Load(content);

        if (content.ContainsKey(SAVE_BUBBLE_MASK_COLOR_KEY))
        {
            m_BubbleMaskColor = SerializationHelper.DeSerializeColor(content[SAVE_BUBBLE_MASK_COLOR_KEY] as Hashtable);
        }
    }

    public override Hashtable Save()
    {
        m_SaveHashTable.Clear();
        m_SaveColorHashTable.Clear();

        // Reads the live shared-material color rather than the cached field, so any SetColor since
        // Load is captured; requires at least one mask renderer.
        m_BubbleMaskColor = m_MaskMeshRenderers[0].sharedMaterial.GetColor(COLOR_PROPERTY);
        m_SaveHashTable.Add(SAVE_BUBBLE_MASK_COLOR_KEY, SerializationHelper.SerializeColor(m_BubbleMaskColor, m_SaveColorHashTable));

        return m_SaveHashTable;
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();

        m_FoamMeshRenderer.enabled = true;

        // Clearing before Play restarts the effect from empty, so particles left from a previous
        // drag do not linger.
        m_BubbleParticleEffect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        m_BubbleParticleEffect.Play(true);
    }

    public override void OnDragEnd()
    {
        PlayBubbleMaskTransfomationVFX();

        m_BubbleParticleEffect.Stop();
    }

    public void SetColor(Color color)
    {
        // Passing true writes the shared material, so every renderer using that material changes
        // color and no per-renderer material copy is created.
        ApplicationServices.Instance.ColorationService.SetColor(m_FoamMeshRenderer, FOAM_COLOR_PROPERTY, color, true);

        for (int i = 0; i < m_MaskMeshRenderers.Count; ++i)
        {
            ApplicationServices.Instance.ColorationService.SetColor(m_MaskMeshRenderers[i], COLOR_PROPERTY, color, true);
        }

        // Unity's main module accessor writes through to the particle system, so new particles
        // start with the new color.
        var main = m_BubbleParticleEffect.main;
        main.startColor = color;
    }

    protected override void SetCustomizationSFX()
    {
        m_CurrentSFX = "BDH_Bath_FoamOnChar";
    }

    /// <summary>
    /// Bubble transformation VFX specific stuff
    /// </summary>
    private void PlayBubbleMaskTransfomationVFX()
    {
        // Fetches the effect by key from the game VFX service and places it at this component's
        // position before playing it.
        ParticleSystem vfx = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation");
        vfx.transform.position = transform.position;
        vfx.Play();
    }
}
