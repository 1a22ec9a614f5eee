using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles garden level VFX responsibilities in the forest gardening world.
/// </summary>
public class GardenVFXHandler : RoomBoundObject
{
    [SerializeField, Header("God Rays")]
    protected List<ParticleSystem> m_GodRays = null;

    [SerializeField, Header("Vegetation")]
    protected Transform m_StartAnchor = null;
    [SerializeField]
    protected Transform m_EndAnchor = null;
    [SerializeField]
    protected List<MovingTree> m_MovingTrees = null;

    [SerializeField, Header("Butterfly effects")]
    protected List<ButterflyVFX> m_ButterFlyEffects = new List<ButterflyVFX>();

    [SerializeField, Header("Waterfall effects")]
    protected ParticleSystem m_WaterFallBaseParticleSystem = null;

    private bool m_HasInitialized = false;

    /// <summary>
    /// Call to initialize the room bound object if necessary.
    /// </summary>
    /// <param name="IsCurrentlySeenRoom">True if the conditions support initialization at Start time.</param>
    public override void Initialize(bool IsCurrentlySeenRoom = false)
    {
        // Off-screen rooms wait until the camera arrives, which keeps effects in unseen rooms from
        // running.
        if (IsCurrentlySeenRoom)
        {
            ProcessInternalInitialization();
        }
    }

    /// <summary>
    /// Call to complete the initialization of the room bound object.
    /// This is called after the camera has tweened to the specified target room.
    /// This will not be called if it was already initialized at start time.
    /// </summary>
    public override void ProcessRoomBecomesCurrentlySeenPostInitialization()
    {
        // The flag keeps a room already set up at start from being set up twice.
        if (!m_HasInitialized)
        {
            ProcessInternalInitialization();
        }
    }

    /// <summary>
    /// Performs cleanup in the room bound object on a transition.
    /// </summary>
    public override void CleanUp()
    {
        //Clean up garden level effects if necessary.
        m_HasInitialized = false;
        CleanUpTrees();
        CleanUpGodRays();
        CleanupWaterfallEffects();
        CleanUpButterflyPartciles();
    }
    
    
    private void ProcessInternalInitialization()
    {
        if (!m_HasInitialized)
        {
            // Set before the setup calls so a repeat call during setup does nothing.
            m_HasInitialized = true;

            //Initialize garden level effects if necessary.
            BDHTierSystemService.eFeatureStatus featureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.GARDEN_VFX);
            InitializeTrees(featureStatus);
            InitializeGodRays(featureStatus);
            InitializeWaterfallEffects(featureStatus);
            InitializeButterflyParticles(featureStatus);
        }
    }

    /// <summary>
    /// Initialize the trees in the garden
    /// </summary>
    /// <param name="featureStatus">The tier system set in place check enum for numeric values correlating tiers to this feature</param>
    private void InitializeTrees(BDHTierSystemService.eFeatureStatus featureStatus)
    {
        // On tiers other than MID and HIGH the trees keep their original meshes, and CleanUp has
        // nothing to restore.
        if (featureStatus == BDHTierSystemService.eFeatureStatus.MID || featureStatus == BDHTierSystemService.eFeatureStatus.HIGH)
        {
            float startAnchorX = m_StartAnchor.position.x ;
            float endAnchorX = m_EndAnchor.position.x;
            // The anchors must differ in x, or the ratio below divides by zero.
            float xLength = endAnchorX -  startAnchorX;

            for (int a = 0; a < m_MovingTrees.Count; a++)
            {
                float tempDistance = m_MovingTrees[a].Anchor.position.x - startAnchorX;
                // Example: start x 0, end x 20 and a tree at x 5 give a ratio of 0.25. A tree
                // outside the anchors gives a value outside 0 to 1.
                float colorRatio = tempDistance / xLength;
                m_MovingTrees[a].UpdateGreenColorChannel(colorRatio);
            }
        }
    }

    /// <summary>
    /// Set the art assets back to their original material state.
    /// </summary>
    private void CleanUpTrees()
    {
        for (int a = 0; a < m_MovingTrees.Count; a++)
        {
            m_MovingTrees[a].CleanUp();
        }
    }

    /// <summary>
    /// Initialize the god ray effects
    /// </summary>
    /// <param name="featureStatus">The tier system set in place check enum for numeric values correlating tiers to this feature</param>
    private void InitializeGodRays(BDHTierSystemService.eFeatureStatus featureStatus)
    {
        if (featureStatus == BDHTierSystemService.eFeatureStatus.MID || featureStatus == BDHTierSystemService.eFeatureStatus.HIGH)
        {
            for (int a = 0; a < m_GodRays.Count; a++)
            {
                m_GodRays[a].Play();
            }
        }
    }

    /// <summary>
    /// Stop causes all the GardenVFX effects to cease playing
    /// </summary>
    private void CleanUpGodRays()
    {
        for (int a = 0; a < m_GodRays.Count; a++)
        {
           // Stop runs on every tier even when Play never ran, which keeps cleanup independent of
           // the tier.
           m_GodRays[a].Stop();
        }
    }

    /// <summary>
    /// Initialize the water fall effects
    /// </summary>
    /// <param name="featureStatus">The tier system set in place check enum for numeric values correlating tiers to this feature</param>
    private void InitializeWaterfallEffects(BDHTierSystemService.eFeatureStatus featureStatus)
    {
        if (featureStatus == BDHTierSystemService.eFeatureStatus.MID || featureStatus == BDHTierSystemService.eFeatureStatus.HIGH)
        {
            m_WaterFallBaseParticleSystem.Play();
        }
    }

    /// <summary>
    /// Stop causes all the GardenVFX effects to cease playing.
    /// </summary>
    private void CleanupWaterfallEffects()
    {
        m_WaterFallBaseParticleSystem.Stop();
    }

    /// <summary>
    /// Initialize the butterfly effects
    /// </summary>
    /// <param name="featureStatus">The tier system set in place check enum for numeric values correlating tiers to this feature</param>
    private void InitializeButterflyParticles(BDHTierSystemService.eFeatureStatus featureStatus)
    {
        // Butterflies follow the same tier rule, yet CleanUp is still called on all of them.
        if (featureStatus == BDHTierSystemService.eFeatureStatus.MID || featureStatus == BDHTierSystemService.eFeatureStatus.HIGH)
        {
            for (int a = 0; a < m_ButterFlyEffects.Count; a++)
            {
                ButterflyVFX butterflyVFX = m_ButterFlyEffects[a];

                butterflyVFX.Initialize();
            }
        }
    }

    /// <summary>
    /// Cleans up butterfly particle effects
    /// </summary>
    private void CleanUpButterflyPartciles()
    {
        for (int a = 0; a < m_ButterFlyEffects.Count; a++)
        {
            ButterflyVFX butterflyVFX = m_ButterFlyEffects[a];

            butterflyVFX.CleanUp();
        }
    }
}
