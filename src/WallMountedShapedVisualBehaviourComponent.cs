/*
 * Shape visual for wall-mountable objects; it keeps a shader swap helper and the tint colour each
 * renderer's material had at initialization. While the object is being placed, a valid wall
 * position turns it to face opposite the surface's forward vector, and an invalid position resets
 * it to world forward. Invalid placement reverts swapped materials and shows an invalid mesh
 * outline on the highlight layer. The garbage UI visuals restore full opacity, colour boost and
 * the saved tints, while the game-space variant only reverts the shader swap.
 */
using System.Collections.Generic;
using UnityEngine;
using static GameConstants;

public class WallMountedShapedVisualBehaviourComponent : ShapedVisualBehaviourComponent
{
    #region Fields
    private const string SHADER_COLOR_VALUE_NAME = "_TintColor";
    private const string SHADER_TRANSPARENCY_KEYWORD = "_Transparency";
    private const float SHADER_TRANSPARENCY_VALUE = 0.5f;
    private const float SHADER_NO_TRANSPARENCY_VALUE = 1f;
    private const string SHADER_COLOR_BOOST_KEYWORD = "_ColorBoost";

    private MaterialShaderSwapHelper m_ShaderSwapHelper = null;
    private List<Color> m_InitialColors = new List<Color>();
    #endregion


    #region MonoBehaviour methods
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if(m_ShaderSwapHelper != null)
        {
            m_ShaderSwapHelper.Cleanup();
        }

        m_InitialColors.Clear();
        m_InitialColors = null;
    }
    #endregion


    #region VisualBehaviourComponent methods
    public override void Initialize(InteractiveObject interactiveObject)
    {
		base.Initialize(interactiveObject);

        m_ShaderSwapHelper = new MaterialShaderSwapHelper();

        m_InitialColors.Clear();
        for(int i = 0; i < m_Renderers.Count; i++)
        {
            // Colours are stored by renderer index, so SetOnGarbageUIVisuals relies on m_Renderers
            // keeping the same order and count after Initialize.
            m_InitialColors.Add(m_Renderers[i].sharedMaterial.GetColor(SHADER_COLOR_VALUE_NAME));
        }
    }
    #endregion

    #region IPlacementComponent methods
    public override void OnMovedToSurface(SurfaceComponent surfaceComponent)
    {
        base.OnMovedToSurface(surfaceComponent);

        // Landing on a surface clears any placement highlight left over from dragging.
        SetHighLightMode(false, GameEnums.eVisualHighlightType.NONE, InteractiveObjectHighlight.eHighlightType.DEFAULT);
    }

    #endregion

    #region IPositionCorrectVisualsComponent methods
    public override void OnInvalidPosition(SurfaceComponent surface)
    {
        base.OnInvalidPosition(surface);

        // An invalid spot faces the object along world forward, whatever surface it is over.
        this.InteractiveObject.transform.forward = Vector3.forward;
    }

    public override void OnValidPosition(SurfaceComponent surface)
    {
        base.OnValidPosition(surface);

        if (surface is WallSurfaceComponent)
        {
            // Only wall surfaces reorient the object, turning it to the opposite of the surface's
            // forward vector; other surfaces leave its rotation unchanged.
            this.InteractiveObject.transform.forward = -surface.SurfaceForwardDirectionVector;
        }
    }
    #endregion


    public void SetInvalidPlacementVisuals()
    {
        // Any running tween is stopped and swapped materials are reverted before the invalid
        // outline is applied.
        KillTweenSequence();

        m_ShaderSwapHelper.RevertMaterialChange(this.m_Renderers);

        SetHighLightMode(true, GameEnums.eVisualHighlightType.MESH_OUTLINE,
            InteractiveObjectHighlight.eHighlightType.INVALID);

        //force the object to the highlight layer
        for(int i = 0; i < m_Renderers.Count; i++)
        {
            m_Renderers[i].gameObject.layer = LayerInfo.Layers.HIGHLIGHT_LAYER;
        }
    }

    public void SetOnGarbageUIVisuals()
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            // Materials using this one shader name keep their current values.
            if(m_Renderers[i].sharedMaterial.shader.name != "Barbie/VFX/ArrayLightShaderLamps")
            {
                if (m_Renderers[i].sharedMaterial.HasProperty(SHADER_TRANSPARENCY_KEYWORD))
                {
                    m_Renderers[i].sharedMaterial.SetFloat(SHADER_TRANSPARENCY_KEYWORD, SHADER_NO_TRANSPARENCY_VALUE);
                }
                if (m_Renderers[i].sharedMaterial.HasProperty(SHADER_COLOR_BOOST_KEYWORD))
                {
                    // Colour boost is set to the same value of 1 used for no transparency.
                    m_Renderers[i].sharedMaterial.SetFloat(SHADER_COLOR_BOOST_KEYWORD, SHADER_NO_TRANSPARENCY_VALUE);
                }

                m_Renderers[i].sharedMaterial.SetColor(SHADER_COLOR_VALUE_NAME, m_InitialColors[i]);
            }
        }
    }

    public void SetOnGarbageGameSpaceVisuals()
    {
        m_ShaderSwapHelper.RevertMaterialChange(this.m_Renderers);
    }
}
