/*
 * Drives the panel that shows which contextual storage an object belongs to, counting references
 * so it stays visible while objects need it. Objects hovering over the wrong storage are
 * registered by ShowPanel and released by HidePanel; objects sent to the panel move from the
 * referencing list to the in-flight list, fly to the icon, are destroyed, and start a punch on the
 * icon whose completion asks the panel to hide. HidePanel hides only when both lists are empty
 * unless told to ignore them. Every tween is tracked so CleanUp can kill them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class InvalidContextualStoragePanelController : MonoBehaviour
{
    [SerializeField]
    protected EliteUIPanel m_Panel;

    [SerializeField]
    protected AlriLix m_Sprite;

    /// <summary>
    /// Icon names per tray; SetSpriteIcon indexes this map directly, so the tray given to ShowPanel
    /// must be one of these keys or a KeyNotFoundException is thrown. HOUSE_DESIGN and
    /// HOUSE_DECORATIONS share an icon.
    /// </summary>
    protected readonly Dictionary<GameEnums.eContextualTray, string> ITEM_TYPE_TO_SPRITE_NAME = new Dictionary<GameEnums.eContextualTray, string>()
    {
        { GameEnums.eContextualTray.REFRIGERATOR, "ContextualStorageRefrigeratorIcon" },
        { GameEnums.eContextualTray.KITCHEN_CABINET, "ContextualStorageKitchenCabinetIcon" },
        { GameEnums.eContextualTray.POOL_STORAGE, "ContextualStoragePoolStorageIcon" },
        { GameEnums.eContextualTray.GARDEN_SHED, "ContextualStorageGardenShedIcon" },
        { GameEnums.eContextualTray.HOUSE_DESIGN, "ContextualStorageHouseDesignIcon" },
        { GameEnums.eContextualTray.HOUSE_DECORATIONS, "ContextualStorageHouseDesignIcon" },
        { GameEnums.eContextualTray.FLOWERS, "ContextualStorageFlowerIcon" },
        { GameEnums.eContextualTray.CROPS, "ContextualStorageFruitBasketIcon" }
    };

    protected const float OBJECT_MOVEMENT_DURATION = 0.5f;
    protected const float FRUIT_MOVEMENT_DURATION = 0.75f;
    protected const float FRUIT_SCALE_MULTIPLIER = 80.0f;
    protected const float FRUIT_SCALE_TO = 1.2f;
    protected const float FRUIT_INITIAL_SCALE_DELAY = 0.25f;
    /// <summary>
    /// Fraction of a move after which the shrink starts; for a 0.5 second move the shrink waits
    /// 0.325 seconds and lasts 0.175, ending with the move.
    /// </summary>
    protected const float OBJECT_SCALE_DOWN_TWEEN_START_RATIO = 0.65f;
    protected readonly Vector3 OBJECT_FINAL_POSITION_OFFSET = new Vector3(0, 0, -10);

    /// <summary>
    /// Objects hovering over a storage that shows this panel; each appears at most once.
    /// </summary>
    protected List<InteractiveObject> m_ObjectsReferencingPanel = new List<InteractiveObject>();
    /// <summary>
    /// Objects flying toward the icon; they keep the panel up until their move finishes.
    /// </summary>
    protected List<InteractiveObject> m_ObjectsSentTowardPanel = new List<InteractiveObject>();

    protected List<Tweener> m_ObjectTweeners = new List<Tweener>();
    protected List<Sequence> m_ObjectSequences = new List<Sequence>();

    protected Tweener m_IconSpritePunchTweener;

    protected void OnDestroy()
    {
        CleanUp();
    }

    public void Initialize()
    {
        return;
    }

    /// <summary>
    /// Runs from OnDestroy; kills every tracked tween and leaves all lists null, so the controller
    /// is not meant to be used afterwards.
    /// </summary>
    public void CleanUp()
    {
        if(m_ObjectsReferencingPanel != null)
        {
            m_ObjectsReferencingPanel.Clear();
            m_ObjectsReferencingPanel = null;
        }

        if(m_ObjectsSentTowardPanel != null)
        {
            m_ObjectsSentTowardPanel.Clear();
            m_ObjectsSentTowardPanel = null;
        }

        if (m_ObjectTweeners != null)
        {
            for (int i = 0; i < m_ObjectTweeners.Count; i++)
            {
                if (m_ObjectTweeners[i] != null)
                {
                    m_ObjectTweeners[i].Kill();
                    m_ObjectTweeners[i] = null;
                }
            }

            m_ObjectTweeners.Clear();
            m_ObjectTweeners = null;
        }

        if (m_ObjectSequences != null)
        {
            for (int i = 0; i < m_ObjectSequences.Count; i++)
            {
                if (m_ObjectSequences[i] != null)
                {
                    m_ObjectSequences[i].Kill();
                    m_ObjectSequences[i] = null;
                }
            }

            m_ObjectSequences.Clear();
            m_ObjectSequences = null;
        }

        if (m_IconSpritePunchTweener != null)
        {
            m_IconSpritePunchTweener.Kill();
            m_IconSpritePunchTweener = null;
        }
    }

    public void ShowPanel(bool snap, GameEnums.eContextualTray contextualStorageType, InteractiveObject referencingObject = null, Action<bool, EliteUIPanel> onInvalidContextualStoragePanelShown = null)
    {
        // The callback is stored on the panel before Show, and whether one was given is passed on
        // as the last argument.
        m_Panel.OnCompleteCallback = onInvalidContextualStoragePanelShown;

        if (snap == true)
        {
            m_Panel.Show(0.0f, false, onInvalidContextualStoragePanelShown != null);
        }
        else
        {
            m_Panel.Show(true, onInvalidContextualStoragePanelShown != null);
        }

        SetSpriteIcon(contextualStorageType);

        // Adds the object at most once, so repeated hints from the same object need a single
        // HidePanel to release it.
        if (referencingObject != null && m_ObjectsReferencingPanel.Contains(referencingObject) == false)
        {
            m_ObjectsReferencingPanel.Add(referencingObject);
        }
    }

    public void HidePanel(bool snap, InteractiveObject referencingObject = null, Action<bool, EliteUIPanel> onInvalidContextualStoragePanelShown = null, bool ignoreObjectsMovingTowardPanel = false)
    {
        if (referencingObject != null && m_ObjectsReferencingPanel.Contains(referencingObject) == true)
        {
            m_ObjectsReferencingPanel.Remove(referencingObject);
        }

        // Hides only when forced or when nothing references the panel or flies toward it; with one
        // hovering object and none in flight, HidePanel for that object removes it and hides,
        // while HidePanel for another object keeps the panel up.
        if (ignoreObjectsMovingTowardPanel == true || (m_ObjectsReferencingPanel.Count == 0 && m_ObjectsSentTowardPanel.Count == 0))
        {
            m_Panel.OnCompleteCallback = onInvalidContextualStoragePanelShown;

            AudioManager.Instance.PlaySFX("BDH_Garden_FridgeUIDown");

            if (snap == true)
            {
                m_Panel.Hide(0.0f, false, onInvalidContextualStoragePanelShown != null);
            }
            else
            {
                m_Panel.Hide(true, onInvalidContextualStoragePanelShown != null);
            }
        }
    }

    public void SendInteractiveObjectTowardPanel(InteractiveObject interactiveObject, GameEnums.eContextualTray forcedTray = GameEnums.eContextualTray.NONE)
    {
        if (interactiveObject == null)
        {
            return;
        }

        // Moving the object from the referencing list to the in-flight list keeps the panel up
        // after the drag hint ends, until the flight completes.
        if (m_ObjectsReferencingPanel.Contains(interactiveObject) == true)
        {
            m_ObjectsReferencingPanel.Remove(interactiveObject);
        }

        if (m_ObjectsSentTowardPanel.Contains(interactiveObject) == false)
        {
            m_ObjectsSentTowardPanel.Add(interactiveObject);
        }

        // A forced tray overrides the object's own tray for the icon shown.
        GameEnums.eContextualTray contextualTray =
            forcedTray == GameEnums.eContextualTray.NONE
            ? ApplicationServices.Instance.WinnableObjectManagerService.GetContextualTrayType(interactiveObject)
            : forcedTray;

        ShowPanel(false, contextualTray);
        ConvertObjectToUILayer(interactiveObject);

        Transform interactiveObjectTransform = interactiveObject.transform;

        // Tweens the visual container when there is one, leaving the root transform in place;
        // otherwise the root itself moves.
        VisualBehaviourComponent visualComponent = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if (visualComponent != null && visualComponent.VisualContainer != null)
        {
            interactiveObjectTransform = visualComponent.VisualContainer;
        }

        float scaleDownCalulcatedDuration = OBJECT_MOVEMENT_DURATION - (OBJECT_MOVEMENT_DURATION * OBJECT_SCALE_DOWN_TWEEN_START_RATIO);

        Tweener scaleDownTween = interactiveObjectTransform.DOScale(Vector3.zero, scaleDownCalulcatedDuration).SetDelay(OBJECT_MOVEMENT_DURATION * OBJECT_SCALE_DOWN_TWEEN_START_RATIO).SetEase(Ease.InBack);
        // On arrival the object leaves the in-flight list, is destroyed, and the icon punch
        // starts; the punch's completion calls HidePanel, which hides once both lists are empty.
        Tweener moveTween = interactiveObjectTransform.DOMove(ObjectFinalPosition(), OBJECT_MOVEMENT_DURATION).SetEase(Ease.InBack)
        .OnComplete(() =>
        {
            m_ObjectsSentTowardPanel.Remove(interactiveObject);

            interactiveObject.StartDestruction(true);

            CleanTweenerList();

            PlaySpriteIconPunchAnimation();
        });

        m_ObjectTweeners.Add(scaleDownTween);
        m_ObjectTweeners.Add(moveTween);
    }

    public void SendFruitToPanel(Transform transform, GameEnums.eContextualTray trayToOpen)
    {
        if (transform == null)
        {
            return;
        }

        ShowPanel(false, trayToOpen);

        // The fruit transform is placed at its UI position and scaled up 80 times, then grows
        // another 1.2 times over 0.25 seconds; a fruit of scale 1 grows to 96.
        InteractiveObjectHelper.SetTransformVisualToUIPosition(transform, this.transform);

        Transform visualTransform = transform;
        visualTransform.localScale *= FRUIT_SCALE_MULTIPLIER;

        Tweener growTween = visualTransform.DOScale(visualTransform.localScale * FRUIT_SCALE_TO, FRUIT_INITIAL_SCALE_DELAY);

        // The shrink waits 0.25 plus 0.4875 seconds and lasts 0.2625, so it ends 1.0 second after
        // this call.
        Tweener scaleDownTween = visualTransform.DOScale(Vector3.zero, FRUIT_MOVEMENT_DURATION - (FRUIT_MOVEMENT_DURATION * OBJECT_SCALE_DOWN_TWEEN_START_RATIO)).SetDelay(FRUIT_INITIAL_SCALE_DELAY + FRUIT_MOVEMENT_DURATION * OBJECT_SCALE_DOWN_TWEEN_START_RATIO).SetEase(Ease.InBack);
        Sequence moveTweenSequence = DOTween.Sequence();
        moveTweenSequence.Append(visualTransform.DOMove(ObjectFinalPosition(), FRUIT_MOVEMENT_DURATION).SetDelay(FRUIT_INITIAL_SCALE_DELAY).SetEase(Ease.InBack).OnComplete(() =>
        {
            // Fruit transforms are destroyed directly with Destroy rather than through
            // StartDestruction, and they are not tracked in the in-flight list.
            Destroy(transform.gameObject);

            CleanTweenerList();

            PlaySpriteIconPunchAnimation();
        }));

        // Plays a sound 0.375 seconds into the move sequence's timeline.
        moveTweenSequence.InsertCallback(FRUIT_MOVEMENT_DURATION * 0.5f, () =>
        {
            AudioManager.Instance.PlaySFX("BDH_Garden_Harvest2Meter");
        });

        m_ObjectTweeners.Add(growTween);
        m_ObjectTweeners.Add(scaleDownTween);
        m_ObjectSequences.Add(moveTweenSequence);
    }

    protected void RemoveInteractiveObjectReference(InteractiveObject interactiveObject)
    {
        // Hides only when the last referencing object is removed; objects in flight are checked
        // again inside HidePanel.
        if (m_ObjectsReferencingPanel.Contains(interactiveObject) == true)
        {
            m_ObjectsReferencingPanel.Remove(interactiveObject);

            if (m_ObjectsReferencingPanel.Count == 0)
            {
                HidePanel(false);
            }
        }
    }

    protected void SetSpriteIcon(GameEnums.eContextualTray contextualStorageType)
    {
        if (m_Sprite != null)
        {
            m_Sprite.SwitchSprite(ITEM_TYPE_TO_SPRITE_NAME[contextualStorageType]);
        }
    }

    protected void ConvertObjectToUILayer(InteractiveObject interactiveObject)
    {
        VisualBehaviourComponent visualComponent = interactiveObject.GetInteractiveComponent<VisualBehaviourComponent>();
        if (visualComponent != null)
        {
            InteractiveObjectHelper.SetVisualsToUILayer(visualComponent, transform, -200.0f);
        }
    }

    protected void CleanTweenerList()
    {
        // Walks backwards so RemoveAt does not shift entries not yet checked; only null entries
        // are dropped.
        for (int i = m_ObjectTweeners.Count - 1; i >= 0; --i)
        {
            if (m_ObjectTweeners[i] == null)
            {
                m_ObjectTweeners.RemoveAt(i);
            }
        }
    }

    protected Vector3 ObjectFinalPosition()
    {
        // The panel's default world position, shifted by the icon's local position and 10 units
        // along negative z.
        return m_Panel.DefaultWorldPosition + m_Sprite.transform.localPosition + OBJECT_FINAL_POSITION_OFFSET;
    }

    protected void PlaySpriteIconPunchAnimation()
    {
        AudioManager.Instance.PlaySFX("BDH_Garden_FridgeUIShake");

        // A running punch is killed and the rotation reset, so a second arrival restarts the punch
        // from upright instead of stacking on it.
        if (m_IconSpritePunchTweener != null)
        {
            m_IconSpritePunchTweener.Kill();
            m_IconSpritePunchTweener = null;
        }

        m_Sprite.transform.localEulerAngles = Vector3.zero;
        // A 15 degree punch around the z axis lasting one second; its completion asks the panel to
        // hide.
        m_IconSpritePunchTweener = m_Sprite.transform.DOPunchRotation(Vector3.forward * 15.0f, 1.0f, 10, 1.0f).OnComplete(OnSpriteIconPunchAnimationDone);
    }

    protected void OnSpriteIconPunchAnimationDone()
    {
        HidePanel(false);
    }
}
