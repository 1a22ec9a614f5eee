/*
 * Runs one tap-driven print stage of the cake machine: a tap creates a cake layer, a nozzle tween
 * sequence spawns and stacks it, the plate is lowered, and the stage is unlocked again. Control
 * passes by tween callbacks from DoNozzleAnimation to DoCakeSpawnAnimation, LowerPlate and then
 * OnPlateLowered. Sibling stages under the same context read each other's m_IsAnimating, so only
 * one print runs at a time. The context is taken lazily from m_CurrentContext.
 */
using DG.Tweening;
using UnityEngine;
using System.Linq;

public abstract class CakeLayerState : ProcessorBaseState
{
    protected const float PLATE_ANIMATION_DURATION = 0.3f;
    protected const float NOZZLE_WIGGLE_ANIMATION_DURATION = 0.2f;
    protected const float NOZZLE_SCALE_UP_ANIMATION_DURATION = 0.3f;
    protected const float NOZZLE_SCALE_DOWN_ANIMATION_DURATION = 0.2f;
    protected const float CAKE_SPAWN_ANIMATION_DURATION = 0.5f;
    protected const string FOOD_PREFAB_PATH = "Prefabs/Gameplay/Kitchen/Food/CakeRelated/";

    /// <summary>
    /// Read directly by sibling stages in IsOtherPrintRunning; the IsAnimating property wraps it so
    /// that the plate's input changes along with it.
    /// </summary>
    private bool m_IsAnimating = false;
    /// <summary>
    /// Set in LowerPlate once a printed layer has finished growing, or forced by the context;
    /// ThirdCakeLayerState uses it to refuse further prints.
    /// </summary>
    protected bool m_CakeLayerSpawned;

    protected Sequence m_NozzleSequence;
    protected Tweener m_CakeSpawnTweener;

    protected InteractiveObject m_NewCakeLayer;

    protected CakeStackerContext m_CakeStackerContext;
    /// <summary>
    /// A new layer starts at this scale and DoCakeSpawnAnimation grows it to 1 over
    /// CAKE_SPAWN_ANIMATION_DURATION.
    /// </summary>
    protected readonly Vector3 CAKE_START_SCALE = new Vector3(0.01f, 0.01f, 0.01f);
    protected Vector3 NOZZLE_SCALE_UP = new Vector3(2f, 1.5f, 2f);
    protected Vector3 NOZZLE_SCALE_DEFAULT = Vector3.one;
    protected Vector3 m_PlateOffset;

    public Vector3 PlateOffset
    {
        get
        {
            return m_PlateOffset;
        }

        set
        {
            m_PlateOffset = value;
        }
    }

    protected CakeStackerContext CakeStackerContext
    {
        get
        {
            // The cast result is cached; it stays null if the context is not a CakeStackerContext,
            // and every member that uses it then fails.
            if (m_CakeStackerContext == null)
            {
                m_CakeStackerContext = m_CurrentContext as CakeStackerContext;
            }

            return m_CakeStackerContext;
        }
    }

    protected bool IsAnimating
    {
        get
        {
            return m_IsAnimating;
        }
        set
        {
            m_IsAnimating = value;

            CakeStackerContext.PlateStackableComponent.IsReceivingItems = m_IsAnimating;
            // The plate's IsReceivingItems ends as the opposite of the flag, so the plate accepts
            // no items while a print animates.
            CakeStackerContext.PlateStackableComponent.IsReceivingItems = !m_IsAnimating;
        }
    }

    public bool CakeLayerSpawned
    {
        set { m_CakeLayerSpawned = value; }
    }

    /// <summary>
    /// Entering a stage clears the spawned flag and unlocks taps and plate input once any earlier print has finished.
    /// </summary>
    public override void OnBegin()
    {
        base.OnBegin();
        m_CakeLayerSpawned = false;
        // If another stage is still printing, only the field is cleared, so the plate stays locked
        // until that stage's OnPlateLowered unlocks it.
        if (IsOtherPrintRunning())
        {
            m_IsAnimating = false;
        }
        else
        {
            IsAnimating = false;
        }
    }

    private bool IsOtherPrintRunning()
    {
        // Searches every stage under the context, inactive ones included, because stages other
        // than the current one may still have tweens running.
        foreach (CakeLayerState state in CakeStackerContext.GetComponentsInChildren<CakeLayerState>(true))
        {
            if (state != this && state.m_IsAnimating)
            {
                return true;
            }
        }

        return false;
    }

    public virtual void OnTap()
    {
        // Early out when we're not able to process taps
        if (IsAnimating || IsOtherPrintRunning())
        {
            return;
        }

        // Generate cake
        CreateCakeLayer();

        // Animate
        IsAnimating = true;
        // The flag is raised before the tweens start, so further taps are ignored until
        // OnPlateLowered clears it.
        DoNozzleAnimation();

        PlayPrintSFX();

    }

    public virtual string GetLayerSuffix()
    {
        return string.Empty;
    }

    private void PlayPrintSFX()
    {
        // The clip is chosen by concrete stage type; a subclass other than these three plays no
        // sound.
        if (this is FirstCakeLayerState)
        {
            AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Kitch_CakePrint_1");
        }
        else if (this is SecondCakeLayerState)
        {
            AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Kitch_CakePrint_2");
        }
        else if (this is ThirdCakeLayerState)
        {
            AudioManager.Instance.Play3DSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform, "BDH_Kitch_CakePrint_3");
        }
    }


    protected virtual void DoNozzleAnimation()
    {
        m_NozzleSequence = DOTween.Sequence();

        // Timeline: 0.2 s shake, then a 0.3 s scale-up that starts the cake spawn when it
        // completes (at 0.5 s), then a 0.2 s scale-down that runs while the cake grows.
        m_NozzleSequence
        .Append(
            //  Shake
            CakeStackerContext.CakeNozzle.DOShakeRotation(
                NOZZLE_WIGGLE_ANIMATION_DURATION,
                20f, 10, 0,
                false)
        )
        .Append(
            // Scale up
            CakeStackerContext.CakeNozzle.DOScale(
                NOZZLE_SCALE_UP,
                NOZZLE_SCALE_UP_ANIMATION_DURATION)
            .SetEase(Ease.InBounce)
            .OnComplete(DoCakeSpawnAnimation)
        )
        .Append(
            // Scale back to default
            CakeStackerContext.CakeNozzle.DOScale(
                NOZZLE_SCALE_DEFAULT,
                NOZZLE_SCALE_DOWN_ANIMATION_DURATION)
            .SetEase(Ease.OutBounce)
        );
    }

    protected virtual void DoCakeSpawnAnimation()
    {
        // If loading the prefab failed in CreateCakeLayer, nothing is stacked and the plate is not
        // lowered.
        if (m_NewCakeLayer != null)
        {

            StackCakeLayer();

            // Stacking happens first, so the layer grows from 0.01 to 1 in its stacked place
            // before the plate moves.
            m_CakeSpawnTweener = m_NewCakeLayer.transform.DOScale(1f, CAKE_SPAWN_ANIMATION_DURATION)
            .OnComplete(LowerPlate);
        }
    }

    protected virtual void LowerPlate()
    {
        m_CakeLayerSpawned = true;
        // The plate move is computed from the new stack count; only when that tween finishes are
        // taps and plate input unlocked.
        CakeStackerContext.UpdatePlatePosition().OnComplete(OnPlateLowered);
    }

    protected virtual void OnPlateLowered()
    {
        IsAnimating = false;
        if (m_NewCakeLayer != null)
        {
            // Lowers the layer back from VERY_CRITICAL, which it kept while it was being printed.
            m_NewCakeLayer.Priority = InteractiveObject.ePriority.NORMAL;
        }
    }

    protected void CreateCakeLayer()
    {
        // GetLayerStyle also advances the context's layer counter, so each call counts as one
        // printed layer.
        CakeStackerContext.CakeLayer cakeLayer = CakeStackerContext.GetLayerStyle();

        // The prefab name is the style's layer prefix followed by this stage's suffix, for example
        // the prefix plus "_CakeLayer01" for the first stage.
        m_NewCakeLayer = HouseItemLoader.LoadInteractiveObject(cakeLayer.m_LayerTypePrefix + GetLayerSuffix(), FOOD_PREFAB_PATH);

        if (m_NewCakeLayer != null)
        {
            m_NewCakeLayer.transform.parent = FlowManager.Instance.CurrentView.transform;
            // Stops the new layer from taking items on its own during the print.
            m_NewCakeLayer.GetInteractiveComponent<StackableComponent>().IsReceivingItems = false;
            m_NewCakeLayer.Initialize();

            m_NewCakeLayer.transform.localScale = CAKE_START_SCALE;
            m_NewCakeLayer.transform.position = CakeStackerContext.CakeSpawnAnchor.transform.position;
            m_NewCakeLayer.Priority = InteractiveObject.ePriority.VERY_CRITICAL;
        }
    }

    private void StackCakeLayer()
    {
        StackableComponent plateStackable = CakeStackerContext.PlateStackableComponent;

        // An empty plate takes the layer directly; otherwise it goes onto the last item that
        // GetAllItemsInStack(false) returns.
        if (plateStackable.ChildStackableComponents.Count == 0)
        {
            plateStackable.StackChild(m_NewCakeLayer.GetInteractiveComponent<StackableComponent>(), false, 0.5f, -1, true);
        }
        else
        {
            StackableComponent bottomStackableComponent = plateStackable.GetAllItemsInStack(false).Last();
            bottomStackableComponent.StackChild(m_NewCakeLayer.GetInteractiveComponent<StackableComponent>(), false, 0.5f, -1, true);
        }

        // UpdateObjectInRoomLists
        if (m_NewCakeLayer != null && !GameServices.IsInstanceNull)
        {
            // Runs after stacking, so the room lists record the layer in its stacked state.
            GameServices.Instance.HouseService.UpdateObjectInRoomLists(m_NewCakeLayer, false);
        }
    }
}
