/*
 * Gives each egg a randomly chosen color ramp when the inspector flag is set. Initialize replaces
 * every inherited renderer's shared material with a private copy, then sets one randomly picked
 * ramp texture on all of the copies. The copies are kept in a list so that OnDestroy can destroy
 * them, because materials created with new Material are not freed along with the GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class EasterEggVisualBehaviourComponent : VisualBehaviourComponent
{
    #region Constants

    private const string COLOR_RAMP_TEXTURE_PROPERTY = "_RampTex";

    private static readonly List<string> EASTER_EGG_COLOR_RAMP_TEXTURES = new List<string>
    {
        "Textures/Easter/ColorEggs_GrayScale_Blue",
        "Textures/Easter/ColorEggs_GrayScale_Green",
        "Textures/Easter/ColorEggs_GrayScale_Pink",
        "Textures/Easter/ColorEggs_GrayScale_Purple",
        "Textures/Easter/ColorEggs_GrayScale_Yellow",
    };

    #endregion

    #region Serializable Vars

    [SerializeField]
    protected bool m_RandomizeColorRamp;

    #endregion

    #region Member Vars

    protected List<Material> m_MaterialCopies = new List<Material>();

    #endregion

    #region Life Cycle

    /// <summary>
    /// Destroys only the copies made by RandomizeColorRamp. The materials they were cloned from
    /// stay untouched.
    /// </summary>
    private void OnDestroy()
    {
        for (int i = 0; i < m_MaterialCopies.Count; i++)
        {
            if (m_MaterialCopies[i] != null)
                Destroy(m_MaterialCopies[i]);
        }
        m_MaterialCopies.Clear();
    }

    #endregion

    #region Public Funcs

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        if (m_RandomizeColorRamp)
        {
            RandomizeColorRamp();
        }
    }

    #endregion

    #region Helper Funcs

    protected void RandomizeColorRamp()
    {
        for (int i = 0; i < m_Renderers.Count; i++)
        {
            // Cloning before assigning means the recolor affects only this object, while other
            // objects that use the original shared material keep their ramp.
            Material copy = new Material(m_Renderers[i].sharedMaterial);
            copy.name += "_Copy";
            m_Renderers[i].sharedMaterial = copy;
            m_MaterialCopies.Add(copy);
        }

        // The int overload of Random.Range excludes the upper bound, so with five paths the index
        // falls in 0 to 4.
        int newColorRampIndex = Random.Range(0, EASTER_EGG_COLOR_RAMP_TEXTURES.Count);
        // The texture is loaded once and set on every copy, so all renderers of this egg end up
        // with the same color.
        Texture newColorRampTexture = Resources.Load<Texture>(EASTER_EGG_COLOR_RAMP_TEXTURES[newColorRampIndex]);
        for (int i = 0; i < m_MaterialCopies.Count; i++)
        {
            m_MaterialCopies[i].SetTexture(COLOR_RAMP_TEXTURE_PROPERTY, newColorRampTexture);
        }
    }

    #endregion
}
