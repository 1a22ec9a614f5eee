/*
 * Shows a saved photo on the frame's back mesh and stores where that photo lives. Awake finds the
 * renderer on m_FrameBack and builds a save key specific to the frame type. Load reads a directory
 * and file name from the save table, loads the texture from disk and applies it through a new
 * material made from a named shader. Save writes SavedImagePath and SavedImageName only when
 * NeedsSave is set, and otherwise returns the table as loaded. OnDestroy destroys the material and
 * the photo texture this component holds.
 */
using System.Collections;
using UnityEngine;

public class PrinterFrameComponent : BaseInteractiveComponent
{
    /// <summary>
    /// Its MeshRenderer shows the photo; without it, Load still stores the table but shows nothing.
    /// </summary>
    public GameObject m_FrameBack;
    protected Material m_CachedWindowRendererMaterial;
    public enum FrameTypeEnum
    {
        One,
        Two,
        Three
    }

    [SerializeField]
    private FrameTypeEnum m_FrameType;

    private MeshRenderer m_WindowRenderer;
    private Texture2D m_PhotoTexture;

    private readonly string SHADER_TO_FIND = "Landano Studios/Settings/Clip Height Alpha";
    private readonly string SHADER_PROPERTY_TO_TARGET = "_MainTex";
    private readonly string SHADER_POSITION_BOTTOM_KEY = "_PositionBottom";
    private readonly string SHADER_POSITION_TOP_KEY = "_PositionTop";
    private const string SAVED_DIRECTORY_KEY = "FrameSaveDirectory";

    /// <summary>
    /// Load replaces this with the table it receives, so Save writes into that same object and
    /// returns it.
    /// </summary>
    protected Hashtable m_SavedHashtable = new Hashtable();


    /// <summary>
    /// Awake appends the frame type name, e.g. FrameSaveFileTwo for Two, so frames of different
    /// types keep separate file entries beside the shared directory key.
    /// </summary>
    private string m_SaveFileKey = "FrameSaveFile";
    public MeshRenderer WindowRenderer
    {
        get
        {
            return m_WindowRenderer;
        }
    }

    public string SavedImagePath
    {
        get;
        set;
    }

    public string SavedImageName
    {
        get;
        set;
    }

    public bool NeedsSave
    {
        get;
        set;
    }

    public FrameTypeEnum FrameType
    {
        get
        {
            return m_FrameType;
        }
    }

    public Texture2D PhotoTexture
    {
        get
        {
            return m_PhotoTexture;
        }
        set
        {
            m_PhotoTexture = value;
        }
    }

    protected void Awake()
    {
        if (m_FrameBack != null)
        {
            m_WindowRenderer = m_FrameBack.GetComponent<MeshRenderer>();
        }
        // Awake must run before Load or Save so that both use the suffixed key.
        m_SaveFileKey += FrameType;
    }

    /// <summary>
    /// Whatever texture was assigned through PhotoTexture is destroyed together with this
    /// component.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_SavedHashtable != null)
        {
            m_SavedHashtable.Clear();
            m_SavedHashtable = null;
        }
        if (m_CachedWindowRendererMaterial != null)
        {
            Destroy(m_CachedWindowRendererMaterial);
            m_CachedWindowRendererMaterial = null;
        }
        if (m_PhotoTexture != null)
        {
            Destroy(m_PhotoTexture);
            m_PhotoTexture = null;
        }
    }

    public override void Load(Hashtable content)
    {
        base.Load(content);
        if (content != null &&
            content.ContainsKey(SAVED_DIRECTORY_KEY) &&
            content.ContainsKey(m_SaveFileKey))
        {
            // Both keys must be present, and their values are turned into strings for the disk
            // lookup.
            var loadedTexture = ImageManager.LoadTextureFromDisk(content[SAVED_DIRECTORY_KEY].ToString(), content[m_SaveFileKey].ToString());

            if (loadedTexture != null && m_WindowRenderer != null)
            {
                // The material is cached so that OnDestroy can destroy it.
                m_CachedWindowRendererMaterial = new Material(Shader.Find(SHADER_TO_FIND));
                m_WindowRenderer.material = m_CachedWindowRendererMaterial;
                m_WindowRenderer.material.SetFloat(SHADER_POSITION_TOP_KEY, 1.0f);
                m_WindowRenderer.material.SetFloat(SHADER_POSITION_BOTTOM_KEY, 0.0f);
                m_WindowRenderer.material.SetTexture(SHADER_PROPERTY_TO_TARGET, loadedTexture);
                Graphics.Blit(loadedTexture, m_WindowRenderer.material);
            }
            // The table is kept even if the texture fails to load, so an unchanged Save returns
            // the loaded values.
            m_SavedHashtable = content;
        }
    }

    public override Hashtable Save()
    {
        // Without NeedsSave, the table comes back unchanged; if Load never ran, it is the initial
        // empty one.
        if (NeedsSave)
        {
            // The directory and the file name are always overwritten.
            if (m_SavedHashtable.ContainsKey(SAVED_DIRECTORY_KEY))
            {
                m_SavedHashtable[SAVED_DIRECTORY_KEY] = SavedImagePath;
            }
            else
            {
                m_SavedHashtable.Add(SAVED_DIRECTORY_KEY, SavedImagePath);
            }

            if (m_SavedHashtable.ContainsKey(m_SaveFileKey))
            {
                m_SavedHashtable[m_SaveFileKey] = SavedImageName;
            }
            else
            {
                m_SavedHashtable.Add(m_SaveFileKey, SavedImageName);
            }
            // Reset so later saves leave the table alone until a new photo sets the flag again.
            NeedsSave = false;
        }

        return m_SavedHashtable;
    }


}
