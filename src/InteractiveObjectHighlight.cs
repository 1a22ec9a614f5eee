/*
 * Draws a pulsing outline over an object. Init copies the renderer's material and the filter's
 * mesh so that changes stay off the shared assets, picks the default colors, and starts hidden.
 * Show sets the outline thickness, render queue and layer, chooses a color pair by highlight type,
 * and loops a DOTween sequence between the two colors. Hide stops the pulse and disables the
 * renderer. BuildHighlightWithMesh swaps in a copy of another mesh and attaches the highlight to
 * that mesh's transform. Copies made here are destroyed in OnDestroy.
 */
using DG.Tweening;
using static GameConstants;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InteractiveObjectHighlight : MonoBehaviour
{
    #region INTERNAL_TYPES
    public enum eHighlightType
    {
        NONE = 0,
        DEFAULT = 1,
        DRAG = 2,
        TRANSFORMATION = 3,
        FURNITURE = 4,
        INVALID = 5,
        CONTEXTUAL_STORAGE_VALID = 6  
    }

    [Serializable]
    protected class HighlightData 
    {
        public eHighlightType m_HighlightType;
        public Color m_FirstColor;
        public Color m_SecondColor;
    }
    #endregion INTERNAL_TYPES

    protected static readonly Color DEFAULT_FIRST_COLOR = Color.cyan;
    protected static readonly Color DEFAULT_SECOND_COLOR = Color.yellow;

    public const float DEFAULT_OUTLINE_THICKNESS_RATIO = 1.0f;
    protected const float DEFAULT_OUTLINE_THICKNESS_VALUE = 5.0f;
    protected const string THICKNESS_PROPERTY_NAME = "_OffsetValue";
    /// <summary>
    /// Seconds for each half of the pulse, so one full cycle from the first color to the second and
    /// back takes one second.
    /// </summary>
    protected const float COLOR_LERPING_DURATION = 0.5f;
    
    [Header("IOH - Components")]
    [SerializeField]
    protected MeshFilter m_MeshFilter;

    [SerializeField]
    protected Renderer m_Renderer;

    protected DG.Tweening.Sequence m_ColorTween;

    protected Mesh m_CreatedMesh = null;
    protected Material m_CreatedMaterial = null;

    protected Color m_DefaultFirstColor;
    protected Color m_DefaultSecondColor;

    [Header("IOH - Properties")]
    [SerializeField]
    protected List<HighlightData> m_HighlightDatas = new List<HighlightData>();

    #region GET_SET
    public MeshFilter MeshFilter { get { return m_MeshFilter; } }
    public Renderer Renderer { get { return m_Renderer; } }
    public bool IsHighlightActive { get { return m_Renderer.enabled; } }
    #endregion GET_SET

    #region Unity_API
    protected void OnDestroy()
    {
        if (m_ColorTween != null)
        {
            // The pulse is killed without completing, before the owned copies are destroyed.
            m_ColorTween.Kill(false);
            m_ColorTween = null;
        }

        if (m_CreatedMaterial != null)
        {
            Destroy(m_CreatedMaterial);
        }

        if (m_CreatedMesh != null)
        {
            Destroy(m_CreatedMesh);
        }

        m_MeshFilter = null;
        m_Renderer = null;
    }
    #endregion Unity_API

    #region PUBLIC
    public void Init()
    {
        // Requires m_Renderer and m_MeshFilter to be assigned, which is what VerifyIntegrity
        // checks.
        m_Renderer.sharedMaterial = new Material(m_Renderer.sharedMaterial);

        if (m_MeshFilter.sharedMesh != null)
        {
            m_MeshFilter.sharedMesh = Instantiate(m_MeshFilter.sharedMesh);
            m_CreatedMaterial = m_Renderer.sharedMaterial;
            m_CreatedMesh = m_MeshFilter.sharedMesh;
        }

        m_DefaultFirstColor = DEFAULT_FIRST_COLOR;
        m_DefaultSecondColor = DEFAULT_SECOND_COLOR;

        for (int i = 0; i < m_HighlightDatas.Count; ++i)
        {
            if (m_HighlightDatas[i].m_HighlightType==eHighlightType.DEFAULT)
            {
                m_DefaultFirstColor = m_HighlightDatas[i].m_FirstColor;
                m_DefaultSecondColor = m_HighlightDatas[i].m_SecondColor;
                break;
            }
        }

        Hide();
    }

    public void Show(eHighlightType customHighlightType = eHighlightType.NONE,
                     float customThicknessRatio = DEFAULT_OUTLINE_THICKNESS_RATIO,
                     int customRenderQueue = 2000,
                     int customLayer = -1)
    {
        Color firstColor = m_DefaultFirstColor;
        Color secondColor = m_DefaultSecondColor;

        m_Renderer.sharedMaterial.SetFloat(THICKNESS_PROPERTY_NAME, ConvertThicknessRatioToValue(customThicknessRatio));
        m_Renderer.sharedMaterial.renderQueue = customRenderQueue;
        // -1 means use the highlight layer.
        if (customLayer == -1)
        {
            m_Renderer.gameObject.layer = LayerInfo.Layers.HIGHLIGHT_LAYER;
        }
        else
        { 
            m_Renderer.gameObject.layer = customLayer;
        }

        for (int i = 0; i < m_HighlightDatas.Count; ++i)
        {
            if (m_HighlightDatas[i].m_HighlightType == customHighlightType)
            {
                firstColor = m_HighlightDatas[i].m_FirstColor;
                secondColor = m_HighlightDatas[i].m_SecondColor;
            }
        }

        // Resetting kills any running pulse, so calling Show again replaces the sequence instead
        // of stacking another one. The new sequence then loops forever from the first color to the
        // second and back.
        ResetColor(firstColor);
        m_Renderer.enabled = true;
        m_ColorTween = DG.Tweening.DOTween.Sequence();
        m_ColorTween.Append(m_Renderer.sharedMaterial.DOColor(secondColor, COLOR_LERPING_DURATION));
        m_ColorTween.Append(m_Renderer.sharedMaterial.DOColor(firstColor, COLOR_LERPING_DURATION));
        m_ColorTween.SetLoops(-1, DG.Tweening.LoopType.Restart);
    }

    public void Hide()
    {
        m_Renderer.enabled = false;
        ResetColor(DEFAULT_FIRST_COLOR);
    }

    public void ClearMesh()
    {
        // Destroys both the mesh the filter currently holds and the tracked copy, so the filter
        // should hold only meshes created here. The filter still points at the destroyed mesh
        // until a new one is assigned.
        if (m_MeshFilter == null)
        {
            return;
        }

        if (m_MeshFilter.sharedMesh != null)
        {
            Destroy(m_MeshFilter.sharedMesh);
        }

        if (m_CreatedMesh != null)
        {
            Destroy(m_CreatedMesh);
        }
    }

    public void BuildHighlightWithMesh(Mesh targetMesh, Transform targetTransform)
    {
        if (targetMesh != null)
        {
            ClearMesh();

            // The target mesh is copied, never edited, and the normal smoothing pass runs only
            // when the copy is readable from script.
            m_MeshFilter.sharedMesh = Instantiate(targetMesh);
            if (m_MeshFilter.sharedMesh.isReadable)
            {
                m_MeshFilter.sharedMesh.SmoothNormals(180f);
            }
            m_CreatedMesh = m_MeshFilter.sharedMesh;

            // Parenting with an identity local transform makes the outline line up with the
            // target's geometry.
            transform.parent = targetTransform;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }
    }

    public bool VerifyIntegrity()
    {
        if (m_HighlightDatas == null || m_MeshFilter == null || m_Renderer == null)
        {
            return false;
        }

        return true;
    }
    #endregion PUBLIC

    #region PROTECTED
    protected void ResetColor(Color resetColor)
    {
        // Any running pulse is killed first so it cannot overwrite the color set below.
        if (m_ColorTween != null)
        {
            m_ColorTween.Kill(false);
            m_ColorTween = null;
        }

        if (m_Renderer == null)
        {
            InteractiveObject io = GetComponentInParent<InteractiveObject>();
        }

            m_Renderer.sharedMaterial.color = resetColor;
    }
    #endregion PROTECTED

    #region PRIVATE
    private float ConvertThicknessRatioToValue(float thicknessRatio)
    {
        // The ratio scales the shader value linearly: 1.0 gives 5.0, 1.5 gives 7.5 and 0.5 gives
        // 2.5.
        return (thicknessRatio / DEFAULT_OUTLINE_THICKNESS_RATIO) * DEFAULT_OUTLINE_THICKNESS_VALUE;
    }
    #endregion PRIVATE
}
