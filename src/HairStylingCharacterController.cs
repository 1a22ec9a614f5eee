/*
 * Prepares a character for the hair styling room and drives its hair-dye spray effects. Initialize
 * shifts the character anchor by a per-character offset, switches the animator into the
 * hairdresser idle state, and spawns one spray particle system under each serialized anchor, in a
 * primary and a secondary group. DoColorChangeVFX later tints one group with a colour sampled from
 * a texture and plays it, so Initialize must run first or the groups are empty and nothing plays.
 * OnDestroy clears both groups.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class HairStylingCharacterController : BaseVirtualRoomCharacterController
{
    protected const float VFX_Z_DEPTH = 430f;
    protected const float PARTICLE_ALPHA = 0.4f;
    protected const string PARTICLES_PATH = "Prefabs/Gameplay/Effects/HairSalonPrimarySprayParticleSystem";
    protected const string SECONDARY_PARTICLES_PATH = "Prefabs/Gameplay/Effects/HairSalonSecondarySprayParticleSystem";

    /// <summary>
    /// Keyed by the character's CachedFormattedName; names missing from the table get no offset and
    /// a height difference of 0.
    /// </summary>
    protected static readonly Dictionary<string, Vector3> CHARACTER_TO_HEIGHT = new Dictionary<string, Vector3>()
    { 
        { "BarbieInteractiveObject", new Vector3(0,   0, 0) },
        { "KenInteractiveObject", new Vector3(0, -125, 0) },
        { "SkipperInteractiveObject", new Vector3(0,  200, 0) },
        { "TeresaInteractiveObject", new Vector3(0,  200, 0) },        
        { "ReneeInteractiveObject", new Vector3(0, -100, 0) },        
        { "DaisyInteractiveObject", new Vector3(0,  0, 0) },
        { "NikkiInteractiveObject", new Vector3(0, 50, 0) },
        { "ChelseaInteractiveObject", new Vector3(0, 814, 0) },
        { "StacieInteractiveObject", new Vector3(0, 500, 0) },
    };

    [SerializeField] protected List<Transform> m_HairColorSprayAnchors = null;
    [SerializeField] protected List<Transform> m_SecondaryHairColorSprayAnchors = null;

    /// <summary>
    /// Holds the table's y offset, which CharacterAnchorPositionY subtracts back out of the
    /// reported height.
    /// </summary>
    protected float m_HeightDifference = 0;
    protected Tweener m_RotateTween = null;
    protected Transform m_BodyTransform = null;
    protected List<ParticleSystem> m_HairColorSprayParticles = new List<ParticleSystem>();
    protected List<ParticleSystem> m_SecondaryHairColorSprayParticles = new List<ParticleSystem>();

    /// <summary>
    /// Example: for a -125 offset the result is the anchor's y plus the extra height plus 125.
    /// </summary>
    public override float CharacterAnchorPositionY { get { return m_CharacterAnchor.position.y + m_BottomOfCharacterExtraHeight - m_HeightDifference; } }

    public override void Initialize(InteractiveObject character)
    {
        // The offset is applied before base.Initialize, so anything the base reads from the anchor
        // already sees the shifted position.
        if (CHARACTER_TO_HEIGHT.ContainsKey(character.CachedFormattedName))
        {
            m_HeightDifference = CHARACTER_TO_HEIGHT[character.CachedFormattedName].y;
            // Adds to, rather than replaces, the anchor's current local position.
            m_CharacterAnchor.localPosition += CHARACTER_TO_HEIGHT[character.CachedFormattedName];
        }

        base.Initialize(character);

        CharacterComponent characterComponent = character.GetInteractiveComponent<CharacterComponent>();

        // A character without a CharacterComponent skips the animator setup but still gets its
        // spray particles below.
        if(characterComponent != null)
        {
            characterComponent.CharacterAnimationController.PlayTrigger(GameEnums.eCharacterAnimationTriggers.HAIRDRESSER_IDLE, true);
            characterComponent.CharacterAnimationController.SetAnimatorBool(GameEnums.eCharacterAnimationBools.IN_HAIRSTYLING_BOOL, true);
        }

        //Instantiate all of the anchored particle systems
        for(int index = 0; index < m_HairColorSprayAnchors.Count; index++)
        {
            // One instance per anchor; parenting with worldPositionStays false keeps the prefab's
            // local transform relative to its anchor.
            ParticleSystem newParticleSystem = GameObject.Instantiate(Resources.Load<ParticleSystem>(PARTICLES_PATH));
            newParticleSystem.transform.SetParent(m_HairColorSprayAnchors[index], false);
            m_HairColorSprayParticles.Add(newParticleSystem);
        }

        for (int index = 0; index < m_SecondaryHairColorSprayAnchors.Count; index++)
        {
            ParticleSystem newParticleSystem = GameObject.Instantiate(Resources.Load<ParticleSystem>(SECONDARY_PARTICLES_PATH));
            newParticleSystem.transform.SetParent(m_SecondaryHairColorSprayAnchors[index], false);
            m_SecondaryHairColorSprayParticles.Add(newParticleSystem);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Clears live particles on every spawned system before the references are dropped.
        for(int index = 0; index < m_HairColorSprayParticles.Count; index++)
        {
            m_HairColorSprayParticles[index].Clear();
            m_HairColorSprayParticles[index] = null;
        }

        m_HairColorSprayParticles.Clear();

        for (int index = 0; index < m_SecondaryHairColorSprayParticles.Count; index++)
        {
            m_SecondaryHairColorSprayParticles[index].Clear();
            m_SecondaryHairColorSprayParticles[index] = null;
        }

        m_SecondaryHairColorSprayParticles.Clear();
    }

    public void DoColorChangeVFX(Texture colorTexture, bool primaryColor)
    {
        // Samples the centre pixel, e.g. (32, 32) on a 64x64 texture, so the texture must be a
        // readable Texture2D.
        Color pixelValue = ((Texture2D)colorTexture).GetPixel(colorTexture.width / 2, colorTexture.height / 2);
        // Alpha is forced to 0.4 whatever the sampled pixel's alpha was.
        pixelValue.a = PARTICLE_ALPHA;
        ParticleSystem.MinMaxGradient gradient = new ParticleSystem.MinMaxGradient(pixelValue);

        ParticleSystem.MainModule main;

        // The flag picks which group is tinted; the other group is left untouched.
        List<ParticleSystem> systems = primaryColor ? m_HairColorSprayParticles : m_SecondaryHairColorSprayParticles;

        for (int index = 0; index < systems.Count; index++)
        {
            main = systems[index].main;
            main.startColor = gradient;

            // Play(true) also starts any child particle systems.
            systems[index].Play(true);
        }
    }

    protected override void PlayParticle(CharacterComponent characterComponent, GameEnums.eTrayType associatedTray, CharacterCustomizationComponent characterCustomizationComponent)
    {
        // Only the first body part's VFX anchor is used, and the effect is placed at that anchor's
        // x and y with z fixed at VFX_Z_DEPTH (430).
        Transform spawnAnchor = characterComponent.CharacterCustomizations.GetBodyPartVFXAnchor(characterCustomizationComponent.BodyParts[0]);

        m_ClothingParticleSystemDictionary[associatedTray].Play(new Vector3(spawnAnchor.position.x, spawnAnchor.position.y, VFX_Z_DEPTH));
    }
}
