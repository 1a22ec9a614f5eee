/*
 * Drives how a single tray item looks: its lock, VIP or coming-soon overlay, its count badge, its
 * sprite tint and the materials, shaders and layers of its renderers. Awake may first swap the
 * visual sprite for a higher-resolution copy, then picks VIP or plain lock mode and, when a wish
 * bubble is assigned, builds the overlays. Callers then drive the look through
 * TryUpdateItemVisuals and the shader and layer helpers. The m_IsGrayedOut flag carries the last
 * tint state between calls, and materials copied by ChangeShader are tracked so OnDestroy can
 * destroy them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.Extensions;


public class ItemDataHolder : MonoBehaviour
{
    [HeaderAttribute("Virtual Tray Gray Out Elements")]
    [SerializeField]
    protected List<AlriLix> m_GrayOutAlriLixs = new List<AlriLix>();
    
    [SerializeField]
    [HeaderAttribute("Hi Res Visual Sprite")]
    protected String m_HighResVisualSpritePath = String.Empty;
    
    [SerializeField]
    protected BoxCollider m_BoxCollider;
    [SerializeField]
    protected MeshFilter m_MeshFilter;
    [SerializeField]
    protected List<Renderer> m_Renderers;
    [SerializeField]
    protected GameObject m_VisualContainer;
    [SerializeField]
    protected AlriLix m_VisualSprite;
    [SerializeField]
    protected AlriLix m_GiftVisual;
    [SerializeField]
    protected AlriLix m_IconHolderSprite;
    [SerializeField]
    protected AlriLix m_LockPrefab;
    [SerializeField]
    protected AlriLix m_LockSprite;
    [SerializeField]
    protected AlriLix m_ComingSoonSprite;
    [SerializeField]
    protected AlriLix m_VIPPrefab;
    [SerializeField]
    protected AlriLix m_VIPSprite;
    [SerializeField]
    protected bool m_ForceVIPIfSubscriptionEnabled;
    [SerializeField]
    protected AlriLix m_NumberedSprite;
    [SerializeField]
    protected GameEnums.eTetrisStyleShape m_TetrisShape;
    [SerializeField]
    protected CharacterTrayWishBubble m_CharacterTrayWishBubble;
    [SerializeField]
    protected BoundedText m_Text;
    [SerializeField]
    public TextMesh m_NumberText;
    
	/// <summary>
	/// Sprite names assigned to the badge: one for a count of 0, one for counts above 99, and one
	/// for everything in between.
	/// </summary>
	private const string NUMBER_ICON_ZERO = "Item_Amount_none";
	private const string NUMBER_ICON_100_PLUS = "Item_Amount_Plus";
	private const string NUMBER_ICON_STANDARD = "Item_Amount_standard";
	private const float NUMBER_STANDARD_SCALE = 12f;
	private const float NUMBER_PLUS_SCALE = 10f;
	
	/// <summary>
	/// The text placement and scale used for counts above 99 differ from the standard ones, since
	/// the badge sprite changes too.
	/// </summary>
	protected static readonly Vector3 NUMBER_LOCAL_POSITION_PLUS = new Vector3(-5.5f, -7f, -0.1f);
	protected static readonly Vector3 NUMBER_LOCAL_POSITION_STANDARD = new Vector3(0, -0.5f, -0.1f);
    
    protected BDHScrollDataItem.RowItemInfo m_RowItemInfo;

    /// <summary>
    /// Set once in Awake from the subscription flag; it chooses whether the VIP sprite stands in
    /// for the lock sprite.
    /// </summary>
    private bool m_UseVIP;
    /// <summary>
    /// Last value passed to GrayOutSprites, read by TryUpdateItemVisuals to decide whether an
    /// unnumbered item needs restoring.
    /// </summary>
    private bool m_IsGrayedOut;
	private const float FULLY_OPAQUE = 1f;
    private const float SEMI_TRANSPARENCY_VALUE = 0.3f;
    private static readonly Color SPRITE_SHADOW_COLOR = new Color(0f, 0f, 0f, 0.5f);
    private static readonly Color SPRITE_NORMAL_COLOR = Color.white;
    private String m_WinnableObjectName;
    /// <summary>
    /// Materials this component owns and must destroy, filled by ChangeShader and
    /// AddToDuplicatedMaterialList.
    /// </summary>
    private List<Material> m_duplicatedMaterials = new List<Material>();

    /// <summary>
    /// Only stored and returned here; nothing in this class reads it.
    /// </summary>
    private Vector3 m_CachedFullScale;


    public MeshFilter MeshFilter
    {
        get { return m_MeshFilter; }
    }

    public List<Renderer> Renderers
    {
        get { return m_Renderers; }
    }

    public BoxCollider BoxCollider
    {
        get { return m_BoxCollider; }
        set { m_BoxCollider = value; }
    }

    public GameObject VisualContainer
    {
        get { return m_VisualContainer; }
    }

    public AlriLix VisualSprite
    {
        get { return m_VisualSprite; }
    }

    public AlriLix GiftVisual
    {
        get { return m_GiftVisual; }
    }

    public AlriLix LockSprite
    {
        get
        {
            // Falls back to the plain lock sprite when VIP mode is off or no VIP sprite exists
            // yet, so callers get whichever overlay is in use.
            if ( m_UseVIP && m_VIPSprite != null )
            {
                return m_VIPSprite;
            }
            else
            {
                return m_LockSprite;
            }
        }
    }

    public AlriLix ComingSoonSprite
    {
        get { return m_ComingSoonSprite; }
    }

    public AlriLix IconHolderSprite
    {
        get { return m_IconHolderSprite; }
    }

    public BDHScrollDataItem.RowItemInfo RowItemInfo
    {
        get { return m_RowItemInfo; }
        set { m_RowItemInfo = value; }
    }

    public GameEnums.eTetrisStyleShape TetrisShape
    {
        get { return m_TetrisShape; }
    }

    public AlriLix NumberedSprite
    {
        get { return m_NumberedSprite; }
    }

    public CharacterTrayWishBubble CharacterTrayWishBubble
    {
        get { return m_CharacterTrayWishBubble; }
    }

    public List<AlriLix> GreyOutAlriLixs
    {
        get { return m_GrayOutAlriLixs; }
    }

    public Vector3 CachedLocalScale
    {
        get
        {
            return m_CachedFullScale;
        }

        set
        {
            m_CachedFullScale = value;
        }
    }

    // text setter
    public string Text
    {
        set
        {
            // Without a text component the value is dropped; there is no getter.
            if (m_Text != null)
            {
                m_Text.UpdateText(value);
            }
        }
    }
    public String WinnableObjectName { get { return m_WinnableObjectName; } set { m_WinnableObjectName = value; } }


    #region Unity Lifecycle
    private void Awake()
    {
        // Runs first so that later reads of VisualSprite get the replacement sprite.
        TryLoadHDVisualSprite();
        {
            // Must be set before Initialize, which reads it to choose between the VIP and lock
            // prefabs.
            m_UseVIP = BDHPackAvailability.SubscriptionEnabled;
            if( m_CharacterTrayWishBubble != null )
            {
                Initialize( true );
            }
            
            // Only one of the two overlays stays active: VIP mode hides the lock, plain mode hides
            // the VIP sprite.
            if( m_UseVIP && m_LockSprite != null && m_VIPSprite != null)
            {
                m_LockSprite.gameObject.SetActive(false);
            }
            else if( !m_UseVIP && m_VIPSprite != null)
            {
                m_VIPSprite.gameObject.SetActive(false);
                
            }

            if( m_ComingSoonSprite != null )
            {
                // Starts hidden; UpdateLockStatus is the only place that shows it, and it never
                // hides it again.
                m_ComingSoonSprite.gameObject.SetActive( false );
            }
        }      
	}

    protected virtual void OnDestroy()
    {
        if(m_duplicatedMaterials != null)
        {
            // Each tracked material is destroyed and its slot nulled; the list itself is kept.
            for (int i = m_duplicatedMaterials.Count - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(m_duplicatedMaterials[i]);
                m_duplicatedMaterials[i] = null;
            }
        }

        if(m_Renderers != null)
        {
            // The list may be one handed in through SetRenderers, so clearing it also empties the
            // caller's list.
            m_Renderers.Clear();
            m_Renderers = null;
        }
    }
    
    #endregion

    /// <summary>
    /// With checkForLocks false this does nothing. Overlays are instantiated only when missing, so
    /// repeat calls do not create duplicates.
    /// </summary>
    public virtual void Initialize( bool checkForLocks )
    {
        if( checkForLocks )
        {
            // When VIP mode is on but a VIP sprite already exists, control falls to the lock
            // branch below instead.
            if( m_UseVIP && m_VIPPrefab != null && m_VIPSprite == null )
            {
                m_VIPSprite = Instantiate( m_VIPPrefab );
                m_VIPSprite.transform.SetParent( this.transform );
                m_VIPSprite.gameObject.layer = gameObject.layer;

                if( m_LockSprite != null )
                {
                    // The VIP overlay takes over the lock sprite's spot, and the lock is hidden so
                    // only one overlay shows.
                    m_VIPSprite.transform.localPosition = m_LockSprite.transform.localPosition;
                    m_LockSprite.gameObject.SetActive( false );
                }
            }
            else if( m_LockPrefab != null && m_LockSprite == null  )
            {
                m_LockSprite = Instantiate( m_LockPrefab );
                m_LockSprite.transform.SetParent( this.transform );
                m_LockSprite.gameObject.layer = gameObject.layer;
            }

            // Without row info set, this call changes nothing.
            UpdateLockStatus();
        }
    }

    /// <summary>
    /// Coming-soon items hide the lock and show the coming-soon sprite, whatever their unlock
    /// state; other items show the lock only while still locked.
    /// </summary>
    public void UpdateLockStatus()
    {
        if( m_RowItemInfo != null )
        {
            bool unlocked = BDHHelper.IsItemUnlocked( m_RowItemInfo.ItemID );
            
            if( m_ComingSoonSprite != null && ApplicationServices.Instance.CharactersService.ComingSoonCharacters.Contains( m_RowItemInfo.ItemID ) )
            {
                if( LockSprite != null )
                {
                    LockSprite.gameObject.SetActive( false );
                }
                
                m_ComingSoonSprite.gameObject.SetActive( true );
            }
            else if( LockSprite != null )
            {
                LockSprite.gameObject.SetActive( !unlocked );
            }
        }
    }

    public void TryUpdateItemVisuals(WinnableObject winnableObject)
    {

        // Locked items get the shadow style and gray sprites; the count badge is then hidden
        // below.
        if ( winnableObject.IsLocked )
        {
            SetRendereringStyle(GameEnums.eTrayRenderingStyle.SHADOW);
            GrayOutSprites(true);
        }
        else
        {
            // A numbered item with nothing left, for example a count of 0, gets the gray style; a
            // count of 3 stays normal.
            if (winnableObject.AmountAvailableInTray <= 0 && winnableObject.IsNumbered)
            {
                SetRendereringStyle(GameEnums.eTrayRenderingStyle.GRAY);
            }
            else
            {
                SetRendereringStyle(GameEnums.eTrayRenderingStyle.NORMAL);
            }

            // Sprites are restored for numbered items and for any item grayed earlier; an unnumbered
            // item never grayed keeps its own sprite color, such as a color item's tint.
            if (winnableObject.IsNumbered || m_IsGrayedOut)
            {
                GrayOutSprites(false);
            }
        }

        if (m_NumberedSprite != null)
        {
            // The badge shows for unlocked numbered items from a count of 0 up.
            bool showNumberSprite = !winnableObject.IsLocked && winnableObject.IsNumbered && winnableObject.AmountAvailableInTray >= 0 && m_NumberText != null;
            m_NumberedSprite.gameObject.SetActive( showNumberSprite );
            
            if ( showNumberSprite )
            {
                // Example: a count of 0 gives the zero icon and text "0"; 42 gives the standard
                // icon and "42"; 150 gives the plus icon, the plus placement, scale 10 and text
                // "99".
                string numberIcon = NUMBER_ICON_STANDARD;

                if (winnableObject.AmountAvailableInTray == 0)
                {
                    numberIcon = NUMBER_ICON_ZERO;
                }
                else if (winnableObject.AmountAvailableInTray > 99)
                {
                    numberIcon = NUMBER_ICON_100_PLUS;
                }
                
                if ( winnableObject.AmountAvailableInTray > 99 )
                {
                    m_NumberText.transform.localPosition = NUMBER_LOCAL_POSITION_PLUS;
                    m_NumberText.transform.localScale = NUMBER_PLUS_SCALE * Vector3.one;
                }
                else
                {
                    m_NumberText.transform.localPosition = NUMBER_LOCAL_POSITION_STANDARD;
                    m_NumberText.transform.localScale = NUMBER_STANDARD_SCALE * Vector3.one;
                }
                
                m_NumberedSprite.CurrentSprite = numberIcon;
                // The clamp keeps the text at most two digits, as the plus icon marks larger
                // counts.
                m_NumberText.text = Mathf.Clamp( winnableObject.AmountAvailableInTray, 0, 99 ).ToString();
            }   
        }
    }

    public void AddToDuplicatedMaterialList(List<Material> duplicatedMaterials)
    {
        // Null or empty lists are ignored; duplicates are not filtered, so a material added twice
        // is destroyed twice in OnDestroy.
        if(duplicatedMaterials != null && duplicatedMaterials.Count > 0)
        {
            m_duplicatedMaterials.AddRange(duplicatedMaterials);
        }
    }    

    /// <summary>
    /// An empty name or a shader that Shader.Find cannot resolve leaves every renderer unchanged.
    /// </summary>
    public void ChangeShader(string shaderName)
    {
        if(String.IsNullOrEmpty(shaderName))
        {
            return;
        }

        var shader = Shader.Find(shaderName);
        if(shader == null)
        {
            return;
        }

        List<Material> newDuplicatedMats = new List<Material>();
        for (int i = 0; i < this.m_Renderers.Count; i++)
        {
            Material mat = null;

            // Do not change the shader if the material already uses it, 
            // we may already be on the correct one or this class may have already duplicated a material for this shader.
            if (this.m_Renderers[i].material.shader != shader)
            {
                Material checkMat = this.m_Renderers[i].material;
                // A material this component already copied is reused rather than copied again.
                if(m_duplicatedMaterials.Contains(checkMat))
                {
                    mat = checkMat;
                }
                else
                {
                    // Other materials are copied, assigned back to the renderer and tracked so
                    // OnDestroy can free them.
                    mat = new Material(this.m_Renderers[i].material);
                    this.m_Renderers[i].material = mat;
                    this.m_duplicatedMaterials.Add(mat);
                }
            }
            
            if(mat != null)
            {
                mat.shader = shader;
            }
        }

        if(newDuplicatedMats.Count > 0)
        {
            // Make sure we track any materials we have created and destroy them when we are destroyed.
            this.AddToDuplicatedMaterialList(newDuplicatedMats);
        }
    }

    /// <summary>
    /// Each renderer's object is handed to the extension with the layer name; null or empty names
    /// do nothing.
    /// </summary>
    public void ChangeRenderersLayer(string layerName)
    {
        if(String.IsNullOrEmpty(layerName))
        {
            return;
        }

        for(int i = 0; i < this.m_Renderers.Count; i ++)
        {
            this.m_Renderers[i].gameObject.ChangeLayersRecursively(layerName);
        }
    }

    /// <summary>
    /// The flag is recorded even when there is nothing to tint.
    /// </summary>
    public void GrayOutSprites(bool setGray)
    {
        m_IsGrayedOut = setGray;
        // The gray-out list takes precedence; the visual sprite is tinted only when that list is
        // null or empty. Gray is black at half alpha, and normal is white.
        if (GreyOutAlriLixs != null && GreyOutAlriLixs.Count > 0)
        {
            GreyOutAlriLixs.ForEach(vis => { vis.color = setGray ? SPRITE_SHADOW_COLOR : SPRITE_NORMAL_COLOR; });
        }
        else if (VisualSprite != null)
        {
            VisualSprite.color = setGray ? SPRITE_SHADOW_COLOR : SPRITE_NORMAL_COLOR;
        }
    }

	/// <summary>
	/// Keeps the caller's list itself, so later changes to it on either side are shared.
	/// </summary>
	public void SetRenderers(List<Renderer> renderers)
	{
		this.m_Renderers = renderers;
	}

    /// <summary>
    /// Only runs when a path is set, a visual sprite is assigned, the services exist and texture
    /// quality is MID or HIGH; a missing resource keeps the original sprite.
    /// </summary>
    protected void TryLoadHDVisualSprite()
    {
        if(!String.IsNullOrEmpty(m_HighResVisualSpritePath) && m_VisualSprite != null)
        {
            if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.BDHTierSystem != null)
            {
                if(ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.TEXTURE_QUALITY) == BDHTierSystemService.eFeatureStatus.MID ||
                    ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.TEXTURE_QUALITY) == BDHTierSystemService.eFeatureStatus.HIGH)
                {
                    AlriLix resource = Resources.Load<AlriLix>(m_HighResVisualSpritePath);
                    if(resource == null)
                    {
                        return;
                    }

                    // The copy takes the old sprite's parent and local position, rotation and
                    // scale before the old one is destroyed and replaced.
                    AlriLix sprite = Instantiate(resource);
                    sprite.transform.parent = m_VisualSprite.transform.parent;
                    sprite.transform.localPosition = m_VisualSprite.transform.localPosition;
                    sprite.transform.localEulerAngles = m_VisualSprite.transform.localEulerAngles;
                    sprite.transform.localScale = m_VisualSprite.transform.localScale;
                    Destroy(m_VisualSprite.gameObject);

                    m_VisualSprite = sprite;                
                }
            }
        }
    }
    
    /// <summary>
    /// Each renderer's shared material is swapped for the one the material provider returns for
    /// that style; a null answer leaves the current material in place.
    /// </summary>
    private void SetRendereringStyle(GameEnums.eTrayRenderingStyle renderingStyle)
	{
	    for (int i = 0; i < m_Renderers.Count; i++)
	    {
	         Material newMaterial = null;
             Renderer renderer = m_Renderers[i]; //cache for null flag setting
	         
	         // Null entries are logged and skipped so the remaining renderers are still styled.
	         if (renderer == null)
	         {
	             Debug.LogErrorFormat("[ItemDataHolder] {0} has null Renderer references", gameObject.name);
	             continue;
	         }
	            
             // Using sharedMaterial reads and sets the asset itself, without making a per-renderer
             // copy.
             newMaterial = GameServices.Instance.MaterialProviderService.GetTrayMaterial(renderer.sharedMaterial, renderingStyle);
             if (newMaterial != null)
             {
                  renderer.sharedMaterial = newMaterial;
             }
         }
	}
}
