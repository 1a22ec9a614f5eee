/*
 * Masks a mesh through its own copy of the renderer's material, made in Awake with the chosen
 * shader. LateUpdate writes the anchor's world position and a scaled mask size into that copy
 * every frame. The mask draws only while both an anchor and a texture are set.
 * PlayButtonFlashAnimation tweens the main texture's horizontal offset on the same copy and resets
 * it to zero at the end. OnDestroy destroys the copy.
 */
using DG.Tweening;
using UnityEngine;

public class WorldSpaceMask : MonoBehaviour
{
    #region Keys
    private const string TEXTURE_TO_OFFSET_NAME = "_MainTex";
    private const string MASK_TEXTURE_KEY = "_MaskTex";
    private const string MASK_SIZE_KEY = "_MaskSize";
    private const string MASK_CENTER_KEY = "_MaskCenter";

    private const float UV_OFFSET_AMOUNT = 0.7f;
    private const float LERP_TIME = 1.5f;
    private const int LOOP_AMOUNT = 2;
    #endregion
    #region Class Variables

    [SerializeField]
    protected Transform m_MaskAnchor;

    [SerializeField]
    protected bool m_UseWorldScale = true;

    [SerializeField]
    protected Texture2D m_MaskTexture;

    [SerializeField]
    protected bool m_UseAnchorScale;

    [SerializeField]
    protected Shader m_ShaderToUse;

    [SerializeField]
    private MeshRenderer m_Renderer;
    /// <summary>
    /// Per-instance copy made in Awake; every mask write and every flash offset change goes to this
    /// copy.
    /// </summary>
    private Material m_DuplicatedMaterial;
    #endregion

    #region Properties
    public Transform MaskAnchor
    {
        get => m_MaskAnchor;
        set => m_MaskAnchor = value;
    }

    public virtual Texture2D MaskTexture
    {
        get => m_MaskTexture;
        // The value is stored only once the copied material exists, so an assignment before Awake,
        // or when no renderer is set, is dropped.
        set
        {
            if (m_DuplicatedMaterial != null)
            {
                m_MaskTexture = value;
                m_DuplicatedMaterial.SetTexture(MASK_TEXTURE_KEY, m_MaskTexture);
            }
        }
    }
    #endregion

    #region Monobehaviour Functions
    protected virtual void Awake()
    {
        if (m_Renderer != null)
        {
            // duplicate the material and set the mask variables on the duplicated material that is being used.
            // this way, the artists won't have to set the mask for each material but do it via script
            m_DuplicatedMaterial = new Material(m_Renderer.sharedMaterial);
            m_DuplicatedMaterial.shader = m_ShaderToUse;
            // Assigning the copy back as sharedMaterial leaves other renderers on the original
            // material unaffected by the mask settings.
            m_Renderer.sharedMaterial = m_DuplicatedMaterial;
        }

        SetMask(m_MaskAnchor, m_MaskTexture);
    }

    protected virtual void LateUpdate()
    {
        if (m_DuplicatedMaterial != null)
        {
            UpdateMask(m_DuplicatedMaterial);
        }
    }

    protected virtual void OnDestroy()
    {
        m_MaskAnchor = null;
        m_MaskTexture = null;

        if (m_DuplicatedMaterial != null)
        {
            Destroy(m_DuplicatedMaterial);
            m_DuplicatedMaterial = null;
        }
    }
    #endregion

    #region Public Functions
    public virtual void SetMask(Transform maskAnchor, Texture2D maskTexture)
    {
        MaskAnchor = maskAnchor;
        MaskTexture = maskTexture;
    }

    private Tween m_FlashTween;
    public void PlayButtonFlashAnimation()
    {
        // A running flash is killed without completing and the offset is reset to zero, so the new
        // flash starts from zero rather than mid-animation.
        if (m_FlashTween != null)
        {
            m_FlashTween.Kill(false);
            OnJoinFlashComplete();
        }

        Vector2 initialOffset = m_DuplicatedMaterial.GetTextureOffset(TEXTURE_TO_OFFSET_NAME);

        // Example: starting at offset x 0, x eases to -0.7 over 1.5 seconds and plays twice, 3
        // seconds in all, then OnJoinFlashComplete puts it back to 0. The copied material is
        // required, so Awake must have found a renderer.
        m_FlashTween = DOTween.To(() => initialOffset.x, x =>
        {
            m_DuplicatedMaterial.SetTextureOffset(TEXTURE_TO_OFFSET_NAME, new Vector2(x, initialOffset.y));
        }, 
        initialOffset.x - UV_OFFSET_AMOUNT, LERP_TIME).SetLoops(LOOP_AMOUNT).SetEase(Ease.OutQuad).OnComplete(OnJoinFlashComplete);
    }
    #endregion

    #region Protected Functions
    protected virtual void UpdateMask(Material material)
    {
        if (m_MaskAnchor != null && m_MaskTexture != null)
        {
            Vector3 worldScale = transform.lossyScale;
            Vector3 transformScale = m_MaskAnchor.transform.lossyScale;

            material.SetVector(MASK_CENTER_KEY, m_MaskAnchor.position);
            Vector4 maskSize = Vector4.zero;
            // Size is the texture's pixel size scaled by this object's world scale, else by the
            // anchor's world scale, else left unscaled; world scale wins if both flags are set.
            // Example: a 256 x 128 texture at lossy scale (0.01, 0.02) gives (2.56, 2.56), with z
            // and w left at 0.
            maskSize.x = m_MaskTexture.width;
            if (m_UseWorldScale)
            {
                maskSize.x *= worldScale.x;
            }
            else if (m_UseAnchorScale)
            {
                maskSize.x *= transformScale.x;
            }

            maskSize.y = m_MaskTexture.height;
            if (m_UseWorldScale)
            {
                maskSize.y *= worldScale.y;
            }
            else if (m_UseAnchorScale)
            {
                maskSize.y *= transformScale.y;
            }

            material.SetVector(MASK_SIZE_KEY, maskSize);
        }
    }
    #endregion

    #region Private Functions
    private void OnJoinFlashComplete()
    {
        m_DuplicatedMaterial.SetTextureOffset(TEXTURE_TO_OFFSET_NAME, Vector2.zero);
    }
    #endregion
}
