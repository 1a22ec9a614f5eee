/*
 * Turns a tapped origami into a different origami. A tap finds the oldest item of its stack, which
 * loads the next prefab from a shuffled order shared by all instances. That item puts the new
 * object where it was (in the stack, on a surface or in a hand), plays VFX and sound, copies its
 * color and destroys itself. A random yaw is rolled on first initialization and saved so reloads
 * keep it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// Attaches to root of the Origami prefab.
/// </summary>
public class OrigamiTapSpawnComponent : BaseTapComponent
{
    /// <summary>
    /// Names appended to PREFABS_PATHS for Resources.Load; the indices in m_SpawnOrder point into
    /// this list.
    /// </summary>
    protected List<string> m_ObjectsToSpawn = new List<string>()
    {
        "OrigamiButterfly",
        "OrigamiCrane",
        "OrigamiFlower",
        "OrigamiFox"
    };

    private const float MAX_ROTATE_ANGLE = 359.99f;
    private const string PREFABS_PATHS = "Prefabs/Gameplay/RalvovikBedroom/Origami/Orgamis/";

    // Rotation Save Members
    private const string SAVE_ROTATION = "SAVE_ROTATION";
    [SerializeField] protected GameObject m_ToRotate;
    protected Vector3 m_InitialRotation;
    /// <summary>
    /// Reusable buffer passed to SerializeVector3 when saving.
    /// </summary>
    protected float[] m_SaveRotationArray = new float[3];


    private StackableComponent m_StackableComponent;
    private OrigamiVisualBehaviorComponent m_OrigamiVisualComponent;

    protected List<StackableComponent> m_ItemsInStack;

    // static to have even distribution across all instances
    protected static List<int> m_SpawnOrder;


    /// <summary>
    /// Set by Load so a later Initialize keeps the saved rotation instead of rolling a new yaw;
    /// Load must run before Initialize for this.
    /// </summary>
    protected bool m_LoadedRot = false;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_ItemsInStack != null)
        {
            m_ItemsInStack.Clear();
            m_ItemsInStack = null;
        }

        if (m_SpawnOrder != null)
        {
            m_SpawnOrder.Clear();
            m_SpawnOrder = null;
        }

        if (m_ObjectsToSpawn != null)
        {
            m_ObjectsToSpawn.Clear();
            m_ObjectsToSpawn = null;
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        m_StackableComponent = InteractiveObject.GetInteractiveComponent<StackableComponent>();
        m_OrigamiVisualComponent = InteractiveObject.GetInteractiveComponent<OrigamiVisualBehaviorComponent>();

        if (!m_LoadedRot)
        {
            Vector3 dirVector = m_ToRotate.transform.eulerAngles;
            // Only the yaw is randomized, within 0 to MAX_ROTATE_ANGLE; pitch and roll keep their
            // current values.
            dirVector.y = Random.Range(0f, MAX_ROTATE_ANGLE);
            m_ToRotate.transform.eulerAngles = dirVector;
            m_InitialRotation = dirVector;
        }

        // A negative ColorIndex makes it call ChangeUV with no argument.
        if (m_OrigamiVisualComponent.ColorIndex < 0)
        {
            m_OrigamiVisualComponent.ChangeUV();
        }
    }

    public override void OnTapped()
    {
        base.OnTapped();

        if (m_StackableComponent == null)
        {
            return;
        }

        // Tapping any item of a stack transforms its last item, the oldest, which need not be the
        // one tapped.
        m_ItemsInStack = m_StackableComponent.GetAllItemsInStack(false);

        //NOTE: Stack logic works such that last item spawned is placed at the bottom of the stack.
        StackableComponent oldestStackableComponent = m_ItemsInStack.Last();
        OrigamiTapSpawnComponent tapComponent = oldestStackableComponent.InteractiveObject.GetInteractiveComponent<OrigamiTapSpawnComponent>();

        if (tapComponent != null)
        {
            tapComponent.SpawnOrigami();
        }

        m_ItemsInStack.Clear();
    }

    public void SpawnOrigami()
    {
        if (m_StackableComponent == null)
        {
            return;
        }

        if (m_SpawnOrder == null || m_SpawnOrder.Count < 1)
            ReorderList(m_ObjectsToSpawn.Count);

        // With four names, a shuffled order [2,0,3,1] yields Flower, Butterfly, Fox, then Crane
        // before a reshuffle.
        InteractiveObject prefab = Resources.Load<InteractiveObject>(PREFABS_PATHS + m_ObjectsToSpawn[m_SpawnOrder[0]]);

        if (prefab != null)
        {
            // Created as a child of this transform, with the same position and rotation.
            InteractiveObject spawnedObject = Instantiate(prefab, transform.position, transform.rotation, transform);
            // The index is consumed only after a successful load.
            m_SpawnOrder.RemoveAt(0);
            spawnedObject.Initialize();

            StackableComponent parentStackableComponent = m_StackableComponent.ParentStackableComponent;
            // Evaluates to SurfaceAnchor whether or not it is null.
            SurfaceComponent surfaceComponent = InteractiveObject.SurfaceAnchor != null ? InteractiveObject.SurfaceAnchor : null;
            StackableComponent spawnedStackable = spawnedObject.GetInteractiveComponent<StackableComponent>();

            if (spawnedStackable != null)
            {
                // this element is part of a stack
                if (parentStackableComponent != null)
                {
                    // Swaps the new object into the parent stack in place of this one.
                    parentStackableComponent.UnStackChild(m_StackableComponent, false);
                    parentStackableComponent.StackChild(spawnedStackable, true);
                }
                // this element is lying on a surface, but not part of a stack
                else if (surfaceComponent != null)
                {
                    surfaceComponent.DetachObject(InteractiveObject);
                    surfaceComponent.AttachObject(spawnedObject, false);
                }
                // this element is in the hand
                else
                {

                    // In-hand case: the new object is passed to the current hands manager as
                    // dropped on.
                    CharacterHandsManager manager = m_InteractiveObject.GetInteractiveComponent<InHandSpecificationsComponent>().CurrentCharacterHandsManager;
                    if (manager != null)
                    {
                        manager.ProcessInteraction(spawnedObject, GameEnums.eActionType.DROPPED_ON);
                    }
                }
            }

            ParticleSystem vfx = GameServices.Instance.GameVFXService.GetVFX("GenericTransformation", false);
            vfx.transform.position = spawnedObject.transform.position;
            vfx.Play();

            OrigamiVisualBehaviorComponent newOrigami = spawnedObject.GetInteractiveComponent<OrigamiVisualBehaviorComponent>();
            if (newOrigami != null)
            {
                // Gives the new origami this one's color index.
                newOrigami.ChangeUV(m_OrigamiVisualComponent.ColorIndex);
            }

            AudioManager.Instance.TryPlay3DSFXUnderTransform(spawnedObject.gameObject, AudioManager.eSfxType.SFX, spawnedObject.transform, "BDH_BRoom_Origami", null);
        }

        // Runs whether or not a prefab was loaded, and marks the destruction as started by the
        // player.
        InteractiveObject.DidPlayerInitiateDestruction = true;
        InteractiveObject.StartDestruction();
    }

    public override Hashtable Save()
    {
        Hashtable retHash = base.Save();

        if (retHash == null)
        {
            retHash = new Hashtable();
        }

        // Saves the stored yaw (rolled or loaded), not the transform's current rotation.
        retHash.Add(SAVE_ROTATION, SerializationHelper.SerializeVector3(m_InitialRotation, m_SaveRotationArray));
        return retHash;
    }

    public override void Load(Hashtable content)
    {
        // Set before base.Load so the flag is in place however the base handles the content.
        m_LoadedRot = true;
        base.Load(content);

        Vector3 rotate = SerializationHelper.DeSerializeVector3(content[SAVE_ROTATION]);
        m_ToRotate.transform.eulerAngles = rotate;
        m_InitialRotation = rotate;
    }

    /// <summary>
    /// Fills 0 to meshCount-1 in order, then shuffles, so each index appears exactly once.
    /// </summary>
    protected static void ReorderList(int meshCount)
    {
        if (m_SpawnOrder == null)
        {
            m_SpawnOrder = new List<int>();
        }
        else
        {
            m_SpawnOrder.Clear();
        }

        for (int i = 0; i < meshCount; i++)
        {
            m_SpawnOrder.Add(i);
        }

        m_SpawnOrder.Shuffle();
    }
}
