/*
 * Resolves item ids and texture names to one of 26 hair textures assigned in the inspector, using
 * four static dictionaries that Init builds from those fields. Primary and secondary color ids map
 * one-to-one by number, and the six hair spray ids reuse six of the same textures. The
 * dictionaries are static, so every instance shares them, and the last instance to call Init
 * decides their contents. Init must run before GetHairTexture and the two match methods, which
 * read the dictionaries without a null check. CleanUp empties and nulls all four.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterHairColorationService : MonoBehaviour
{
    [SerializeField]
    protected Texture m_Hair01Texture;
    [SerializeField]
    protected Texture m_Hair02Texture;
    [SerializeField]
    protected Texture m_Hair03Texture;
    [SerializeField]
    protected Texture m_Hair04Texture;
    [SerializeField]
    protected Texture m_Hair05Texture;
    [SerializeField]
    protected Texture m_Hair06Texture;
    [SerializeField]
    protected Texture m_Hair07Texture;
    [SerializeField]
    protected Texture m_Hair08Texture;
    [SerializeField]
    protected Texture m_Hair09Texture;
    [SerializeField]
    protected Texture m_Hair10Texture;
    [SerializeField]
    protected Texture m_Hair11Texture;
    [SerializeField]
    protected Texture m_Hair12Texture;
    [SerializeField]
    protected Texture m_Hair13Texture;
    [SerializeField]
    protected Texture m_Hair14Texture;
    [SerializeField]
    protected Texture m_Hair15Texture;
    [SerializeField]
    protected Texture m_Hair16Texture;
    [SerializeField]
    protected Texture m_Hair17Texture;
    [SerializeField]
    protected Texture m_Hair18Texture;
    [SerializeField]
    protected Texture m_Hair19Texture;
    [SerializeField]
    protected Texture m_Hair20Texture;
    [SerializeField]
    protected Texture m_Hair21Texture;
    [SerializeField]
    protected Texture m_Hair22Texture;
    [SerializeField]
    protected Texture m_Hair23Texture;
    [SerializeField]
    protected Texture m_Hair24Texture;
    [SerializeField]
    protected Texture m_Hair25Texture;
    [SerializeField]
    protected Texture m_Hair26Texture;

    /// <summary>
    /// Keyed by each texture's own asset name, so a customization that only knows a texture name
    /// can find the texture object; Init fills it with all 26 fields.
    /// </summary>
    protected static Dictionary<string, Texture> m_TextureNameToTexture;

    /// <summary>
    /// Keys carry the texture number, so "MainColor07InteractiveObject" maps to m_Hair07Texture,
    /// and the same holds for every number from 01 to 26.
    /// </summary>
    protected static Dictionary<string, Texture> m_PrimariesToTexture;
    protected static Dictionary<string, Texture> m_SecondariesToTexture;
    /// <summary>
    /// Six spray ids, each pointing at a texture that a primary and a secondary id also reach; for
    /// example, the blonde spray and "MainColor10InteractiveObject" both give m_Hair10Texture.
    /// </summary>
    protected static Dictionary<string, Texture> m_HairSprayToTexture;

    /// <summary>
    /// Builds new dictionaries on each call and replaces whatever the static fields held before.
    /// Every one of the 26 texture fields must be assigned, because each one is read.
    /// </summary>
    public void Init()
    {
        // The collection initializer adds entries one by one with Add. An unassigned field throws
        // NullReferenceException at .name, and two textures with the same name throw
        // ArgumentException. In either case the old dictionary stays in the static field, because
        // the assignment only happens once the initializer has finished.
        m_TextureNameToTexture = new Dictionary<string, Texture>
        {
            { m_Hair01Texture.name, m_Hair01Texture },
            { m_Hair02Texture.name, m_Hair02Texture },
            { m_Hair03Texture.name, m_Hair03Texture },
            { m_Hair04Texture.name, m_Hair04Texture },
            { m_Hair05Texture.name, m_Hair05Texture },
            { m_Hair06Texture.name, m_Hair06Texture },
            { m_Hair07Texture.name, m_Hair07Texture },
            { m_Hair08Texture.name, m_Hair08Texture },
            { m_Hair09Texture.name, m_Hair09Texture },
            { m_Hair10Texture.name, m_Hair10Texture },
            { m_Hair11Texture.name, m_Hair11Texture },
            { m_Hair12Texture.name, m_Hair12Texture },
            { m_Hair13Texture.name, m_Hair13Texture },
            { m_Hair14Texture.name, m_Hair14Texture },
            { m_Hair15Texture.name, m_Hair15Texture },
            { m_Hair16Texture.name, m_Hair16Texture },
            { m_Hair17Texture.name, m_Hair17Texture },
            { m_Hair18Texture.name, m_Hair18Texture },
            { m_Hair19Texture.name, m_Hair19Texture },
            { m_Hair20Texture.name, m_Hair20Texture },
            { m_Hair21Texture.name, m_Hair21Texture },
            { m_Hair22Texture.name, m_Hair22Texture },
            { m_Hair23Texture.name, m_Hair23Texture },
            { m_Hair24Texture.name, m_Hair24Texture },
            { m_Hair25Texture.name, m_Hair25Texture },
            { m_Hair26Texture.name, m_Hair26Texture },
        };
        // The maps hold references only, so one texture can sit under a name key, a primary key, a
        // secondary key and a spray key at once.
        m_PrimariesToTexture = new Dictionary<string, Texture>
        {
            { "MainColor01InteractiveObject", m_Hair01Texture },
            { "MainColor02InteractiveObject", m_Hair02Texture },
            { "MainColor03InteractiveObject", m_Hair03Texture },
            { "MainColor04InteractiveObject", m_Hair04Texture },
            { "MainColor05InteractiveObject", m_Hair05Texture },
            { "MainColor06InteractiveObject", m_Hair06Texture },
            { "MainColor07InteractiveObject", m_Hair07Texture },
            { "MainColor08InteractiveObject", m_Hair08Texture },
            { "MainColor09InteractiveObject", m_Hair09Texture },
            { "MainColor10InteractiveObject", m_Hair10Texture },
            { "MainColor11InteractiveObject", m_Hair11Texture },
            { "MainColor12InteractiveObject", m_Hair12Texture },
            { "MainColor13InteractiveObject", m_Hair13Texture },
            { "MainColor14InteractiveObject", m_Hair14Texture },
            { "MainColor15InteractiveObject", m_Hair15Texture },
            { "MainColor16InteractiveObject", m_Hair16Texture },
            { "MainColor17InteractiveObject", m_Hair17Texture },
            { "MainColor18InteractiveObject", m_Hair18Texture },
            { "MainColor19InteractiveObject", m_Hair19Texture },
            { "MainColor20InteractiveObject", m_Hair20Texture },
            { "MainColor21InteractiveObject", m_Hair21Texture },
            { "MainColor22InteractiveObject", m_Hair22Texture },
            { "MainColor23InteractiveObject", m_Hair23Texture },
            { "MainColor24InteractiveObject", m_Hair24Texture },
            { "MainColor25InteractiveObject", m_Hair25Texture },
            { "MainColor26InteractiveObject", m_Hair26Texture },
        };
        m_SecondariesToTexture = new Dictionary<string, Texture>
        {
            { "SecondaryColor01InteractiveObject", m_Hair01Texture },
            { "SecondaryColor02InteractiveObject", m_Hair02Texture },
            { "SecondaryColor03InteractiveObject", m_Hair03Texture },
            { "SecondaryColor04InteractiveObject", m_Hair04Texture },
            { "SecondaryColor05InteractiveObject", m_Hair05Texture },
            { "SecondaryColor06InteractiveObject", m_Hair06Texture },
            { "SecondaryColor07InteractiveObject", m_Hair07Texture },
            { "SecondaryColor08InteractiveObject", m_Hair08Texture },
            { "SecondaryColor09InteractiveObject", m_Hair09Texture },
            { "SecondaryColor10InteractiveObject", m_Hair10Texture },
            { "SecondaryColor11InteractiveObject", m_Hair11Texture },
            { "SecondaryColor12InteractiveObject", m_Hair12Texture },
            { "SecondaryColor13InteractiveObject", m_Hair13Texture },
            { "SecondaryColor14InteractiveObject", m_Hair14Texture },
            { "SecondaryColor15InteractiveObject", m_Hair15Texture },
            { "SecondaryColor16InteractiveObject", m_Hair16Texture },
            { "SecondaryColor17InteractiveObject", m_Hair17Texture },
            { "SecondaryColor18InteractiveObject", m_Hair18Texture },
            { "SecondaryColor19InteractiveObject", m_Hair19Texture },
            { "SecondaryColor20InteractiveObject", m_Hair20Texture },
            { "SecondaryColor21InteractiveObject", m_Hair21Texture },
            { "SecondaryColor22InteractiveObject", m_Hair22Texture },
            { "SecondaryColor23InteractiveObject", m_Hair23Texture },
            { "SecondaryColor24InteractiveObject", m_Hair24Texture },
            { "SecondaryColor25InteractiveObject", m_Hair25Texture },
            { "SecondaryColor26InteractiveObject", m_Hair26Texture },
        };
        // Only these six spray ids are recognised; any other spray id falls through to null in
        // GetHairTexture.
        m_HairSprayToTexture = new Dictionary<string, Texture>
        {
            { "HairSprayBlondeInteractiveObject", m_Hair10Texture },
            { "HairSprayBlueInteractiveObject", m_Hair15Texture },
            { "HairSprayBrownInteractiveObject", m_Hair04Texture },
            { "HairSprayGreenInteractiveObject", m_Hair13Texture },
            { "HairSprayPinkInteractiveObject", m_Hair21Texture },
            { "HairSprayPurpleInteractiveObject", m_Hair18Texture },
        };
    }

    /// <summary>
    /// Each map is cleared and then nulled, and the null check lets CleanUp run twice or before
    /// Init without error. Afterwards only GetHairTextureFromTextureName still works, returning
    /// null; the other lookups need Init again.
    /// </summary>
    public void CleanUp()
    {
        if (m_TextureNameToTexture != null)
        {
            m_TextureNameToTexture.Clear();
            m_TextureNameToTexture = null;
        }

        if (m_PrimariesToTexture != null)
        {
            m_PrimariesToTexture.Clear();
            m_PrimariesToTexture = null;
        }

        if (m_SecondariesToTexture != null)
        {
            m_SecondariesToTexture.Clear();
            m_SecondariesToTexture = null;
        }

        if (m_HairSprayToTexture != null)
        {
            m_HairSprayToTexture.Clear();
            m_HairSprayToTexture = null;
        }
    }

    /// <summary>
    /// Checks primaries, then secondaries, then sprays, and returns the first hit. The key sets do
    /// not overlap, so the order never changes the result. An unknown id returns null, while a null
    /// id makes ContainsKey throw.
    /// </summary>
    public Texture GetHairTexture(string itemId)
    {
        if (m_PrimariesToTexture.ContainsKey(itemId))
        {
            return m_PrimariesToTexture[itemId];
        }
        else if (m_SecondariesToTexture.ContainsKey(itemId))
        {
            return m_SecondariesToTexture[itemId];
        }
        else if (m_HairSprayToTexture.ContainsKey(itemId))
        {
            return m_HairSprayToTexture[itemId];
        }

        return null;
    }

    // Try to get hair texture via a texture name we can find on a customization component.
    public Texture GetHairTextureFromTextureName(string textureName)
    {
        // The null check means this returns null, rather than throwing, before Init or after
        // CleanUp.
        if (m_TextureNameToTexture != null && m_TextureNameToTexture.ContainsKey(textureName))
        {
            return m_TextureNameToTexture[textureName];
        }

        return null;
    }

    // Check if primary item is referring to the same texture we are looking for
    public bool PrimaryColorIDMatchesTexture(string itemID, string textureName)
    {
        // Compares texture names, not references. For example, "MainColor03InteractiveObject"
        // paired with the name of m_Hair03Texture gives true, and an unknown id gives false
        // because of the short-circuit.
        if (m_PrimariesToTexture.ContainsKey(itemID) && m_PrimariesToTexture[itemID].name == textureName)
        {
            return true;
        }

        return false;
    }

    // Check if secondary item is referring to the same texture we are looking for
    public bool SecondaryColorIDMatchesTexture(string itemID, string textureName)
    {
        // Looks only in the secondary map, so a primary id or a spray id always gives false here,
        // even if it reaches the same texture.
        if (m_SecondariesToTexture.ContainsKey(itemID) && m_SecondariesToTexture[itemID].name == textureName)
        {
            return true;
        }

        return false;
    }
}
