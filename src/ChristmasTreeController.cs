/*
 * Plays positional sound effects for a decorated tree. Once the save/load handler reports that all
 * interactive objects are initialized, it hooks the attach events of the ornament and garland
 * anchors and the tap event of the tree's rotate component, and it unhooks them all on destroy.
 * Attaching something picks a clip from the attached object's attributes. Ball ornaments draw from
 * a shuffle bag, so the eight ball clips do not repeat until all of them have played. Tapping the
 * tree plays a single turning clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChristmasTreeController : MonoBehaviour
{
    #region Const & Static
    /// <summary>
    /// Full set of ball clip names. m_BallSfxList is refilled from this list each time it runs
    /// empty.
    /// </summary>
    private readonly static List<string> ORNAMENT_ON_TREE_SFX = new List<string>()
    {
        "BDH_Xmas_BallOnTree_1",
        "BDH_Xmas_BallOnTree_2",
        "BDH_Xmas_BallOnTree_3",
        "BDH_Xmas_BallOnTree_4",
        "BDH_Xmas_BallOnTree_5",
        "BDH_Xmas_BallOnTree_6",
        "BDH_Xmas_BallOnTree_7",
        "BDH_Xmas_BallOnTree_8",
    };
    #endregion

    #region Inspector Variables
    [SerializeField]
    protected SaveLoadHandler m_SaveLoadHandler = null;
    [SerializeField]
    protected List<InteractiveObject> m_OrnamentAnchorObjects = null;
    [SerializeField]
    protected List<InteractiveObject> m_GarlandAnchorObjects = null;
    [SerializeField]
    protected TapToRotateComponent m_TreeTapComponent = null;
    #endregion

    #region Private Members
    /// <summary>
    /// Shuffle bag of ball clips not yet played in the current round. It starts empty and is filled
    /// on first use.
    /// </summary>
    List<string> m_BallSfxList = new List<string>();
    #endregion

    #region Unity Methods
    /// <summary>
    /// Setup waits for the handler's event instead of running here, so the anchor components are
    /// looked up only after the handler reports that all interactive objects are initialized.
    /// </summary>
    public void Awake()
    {
        if (m_SaveLoadHandler != null)
        {
            m_SaveLoadHandler.OnAllInteractiveObjectsInitialized += Init;
        }
    }

    /// <summary>
    /// Undoes the subscriptions made in Init and skips null anchors. Removing a handler that was
    /// never added, for example when Init has not run yet, has no effect on the delegate.
    /// </summary>
    public void OnDestroy()
    {
        if (m_SaveLoadHandler != null)
        {
            m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= Init;
        }

        for (int i = 0; i < m_OrnamentAnchorObjects.Count; i++)
        {
            if (m_OrnamentAnchorObjects[i] != null)
            {
                StackableComponent stackableComponent = m_OrnamentAnchorObjects[i].GetInteractiveComponent<StackableComponent>();
                if (stackableComponent != null)
                {
                    stackableComponent.m_OnAttached -= PlayTreeDecorationSFX;
                }
            }
        }

        for (int i = 0; i < m_GarlandAnchorObjects.Count; i++)
        {
            if (m_GarlandAnchorObjects[i] != null)
            {
                ShapeChangeReveiverComponent shapeChangeReveiverComponent = m_GarlandAnchorObjects[i].GetInteractiveComponent<ShapeChangeReveiverComponent>();
                if (shapeChangeReveiverComponent != null)
                {
                    shapeChangeReveiverComponent.OnAttached -= PlayTreeDecorationSFX;
                }
            }
        }

        if (m_TreeTapComponent != null)
        {
            m_TreeTapComponent.m_OnTapped -= PlayTreeRotateSFX;
        }
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Runs once, because it unsubscribes itself first and a later raise of the event does not add
    /// the sound handlers a second time. Both anchor kinds feed the same decoration handler. An
    /// anchor lacking the relevant component is ignored.
    /// </summary>
    private void Init()
    {
        if (m_SaveLoadHandler != null)
        {
            m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= Init;
        }

        for (int i = 0; i < m_OrnamentAnchorObjects.Count; i++)
        {
            StackableComponent stackableComponent = m_OrnamentAnchorObjects[i].GetInteractiveComponent<StackableComponent>();
            if (stackableComponent != null)
            {
                stackableComponent.m_OnAttached += PlayTreeDecorationSFX;
            }
        }

        for (int i = 0; i < m_GarlandAnchorObjects.Count; i++)
        {
            ShapeChangeReveiverComponent shapeChangeReveiverComponent = m_GarlandAnchorObjects[i].GetInteractiveComponent<ShapeChangeReveiverComponent>();
            if (shapeChangeReveiverComponent != null)
            {
                shapeChangeReveiverComponent.OnAttached += PlayTreeDecorationSFX;
            }
        }

        if (m_TreeTapComponent != null)
        {
            m_TreeTapComponent.m_OnTapped += PlayTreeRotateSFX;
        }
    }

    private void PlayTreeRotateSFX()
    {
        // Returns early only when an audio manager exists and reports that audio cannot play.
        if (!AudioManager.IsInstanceNull && !AudioManager.Instance.CanPlayAudio())
            return;

        // The clip is played under this object's transform, so it sounds from the tree's position.
        AudioManager.Instance.Play3DSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.transform, "BDH_Xmas_TreeTurn", AudioService.IN_GAME_3D_SFX_DATA);
    }

    private void PlayTreeDecorationSFX(Transform targetTransform, InteractiveObject interactiveObject)
    {
        if (!AudioManager.IsInstanceNull && !AudioManager.Instance.CanPlayAudio())
            return;

        string sfxName = GetTreeDecorationSFX(interactiveObject);
        AudioManager.Instance.Play3DSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.transform, sfxName, AudioService.IN_GAME_3D_SFX_DATA);
    }

    /// <summary>
    /// Chooses a clip by attribute in a fixed order: ball, then star top, then bell, then a generic
    /// clip. An object with several of these attributes gets the first match; for example, a ball
    /// that is also a bell gets a ball clip.
    /// </summary>
    private string GetTreeDecorationSFX(InteractiveObject interactiveObject)
    {
        if (InteractiveObjectHelper.HasAttribute(interactiveObject, GameEnums.eAttributes.TREE_DECORATION_BALL))
        {
            // The bag is refilled only when empty, so each round plays all eight ball clips once
            // in random order before any clip repeats.
            if (m_BallSfxList.Count == 0)
                m_BallSfxList.AddRange(ORNAMENT_ON_TREE_SFX);

            // Random.Range with int bounds excludes the maximum, so index spans 0 to Count-1. With
            // 3 clips left it picks 0, 1 or 2, and RemoveAt then drops that clip from the round.
            int index = Random.Range(0, m_BallSfxList.Count);
            string sfxName = m_BallSfxList[index];
            m_BallSfxList.RemoveAt(index);
            return sfxName;
        }

        if (InteractiveObjectHelper.HasAttribute(interactiveObject, GameEnums.eAttributes.TREE_DECORATION_STAR_TOP))
        {
            return "BDH_Xmas_StarOnTree";
        }

        if (InteractiveObjectHelper.HasAttribute(interactiveObject, GameEnums.eAttributes.TREE_DECORATION_BELL))
        {
            return "BDH_Xmas_BellOnTree";
        }

        // Fallback clip for any object with none of the three decoration attributes.
        return "BDH_Xmas_GenericOnTree";
    }
    #endregion
}
