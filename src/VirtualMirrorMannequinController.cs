/*
 * When the device tier allows it, loads a human or pet mannequin prefab under an anchor, dresses
 * it from an outfit list and cycles through outfits and poses. Two timers drive the loop. The
 * outfit timer starts a 720-degree spin, the half-spin timer swaps the outfit and pose partway
 * through that spin, and the spin's completion restarts the outfit timer. Update ticks both timers
 * only when the mannequin was loaded.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class VirtualMirrorMannequinController : BaseInteractiveComponent
{
    protected const float OUTFIT_SHOW_DURATION = 3.0f;
    protected const float SPIN_DURATION = 0.5f;

    protected const string HUMAN_MANNEQUIN_PATH = "Prefabs/Gameplay/Characters/MannequinInteractiveObject";
    protected const string PET_MANNEQUIN_PATH = "Prefabs/Gameplay/Characters/PetMannequinInteractiveObject";

    [SerializeField] protected bool m_IsPetMannequin;
    [SerializeField] protected Transform m_MannequinAnchor;
    [SerializeField] protected RalvovikStoreBox.CharacterOutfitList m_CharacterOutfitList;

    protected bool m_ShouldLoadMannequin;
    protected CharacterComponent m_MannequinCharacterComponent;
    protected Tweener m_SpinTweener;
    
    protected Timer m_ChangeOutfitTimer = new Timer(OUTFIT_SHOW_DURATION);
    /// <summary>
    /// 0.5 * 0.5 = 0.25 seconds, half the spin; with the InOutQuad ease the mannequin has turned
    /// about 360 of its 720 degrees by then, so the swap happens midway through the spin.
    /// </summary>
    protected Timer m_HalfSpinTimer = new Timer(SPIN_DURATION * 0.5f);
    /// <summary>
    /// Holds the pose indices fed to the animator's mannequin index float: 0 and 1, plus 2 for a
    /// pet mannequin.
    /// </summary>
    protected ShuffleIntBag m_ShuffleAnimationBag = new ShuffleIntBag();

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        if (m_SpinTweener != null)
        {
            // Killing without completing keeps OnSpinDone from restarting the outfit timer on a
            // destroyed component.
            m_SpinTweener.Kill(false);
            m_SpinTweener = null;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (m_ShouldLoadMannequin)
        {
            m_ChangeOutfitTimer.Update();
            m_HalfSpinTimer.Update();
        }
    }

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        // Any feature status other than LOW enables the mannequin; at LOW nothing is instantiated
        // and Update leaves both timers untouched.
        if (ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.VIRTUAL_MIRROR_MANNEQUIN) != BDHTierSystemService.eFeatureStatus.LOW)
        {
            m_ShouldLoadMannequin = true;
        }

        if (m_ShouldLoadMannequin)
        {
            InitMannequin();
            // Customizations are loaded after the mannequin exists and before the first
            // GetNextOutfit call below.
            LoadMannequinCustomizations();

            m_ShuffleAnimationBag.Add(0);
            m_ShuffleAnimationBag.Add(1);
            if (m_IsPetMannequin)
            {
                m_ShuffleAnimationBag.Add(2);
            }

            // InitMannequin left the mannequin inactive; it is shown here just before it receives
            // its first outfit and pose.
            m_MannequinCharacterComponent.InteractiveObject.gameObject.SetActive(true);
            CustomizeCharacterWithCustomizations(m_MannequinCharacterComponent, m_CharacterOutfitList.GetNextOutfit(RalvovikStoreBox.eStoreSequenceType.ANY));
            PlayNextPose();

            m_ChangeOutfitTimer.IsHandlingPauseManager = true;
            // Plain assignment replaces any handler already on the timer instead of adding to it.
            m_ChangeOutfitTimer.m_OnDone = SpinMainCharacter;
            m_ChangeOutfitTimer.Start();

            m_HalfSpinTimer.IsHandlingPauseManager = true;
            // This timer is only configured here; SpinMainCharacter is what starts it.
            m_HalfSpinTimer.m_OnDone = OnHalfSpinDone;
        }
    }

    protected void InitMannequin()
    {
        string mannequinPath = m_IsPetMannequin ? PET_MANNEQUIN_PATH : HUMAN_MANNEQUIN_PATH;
        InteractiveObject mannequinInteractiveObject = Instantiate(Resources.Load<InteractiveObject>(mannequinPath));
        // Unity appends (Clone) to instantiated names; removing it leaves the prefab's own name.
        mannequinInteractiveObject.name = mannequinInteractiveObject.name.Replace("(Clone)", string.Empty);

        // Setting parent keeps the world pose, so local position, rotation and scale are reset
        // afterwards to sit exactly on the anchor.
        mannequinInteractiveObject.transform.parent = m_MannequinAnchor;
        mannequinInteractiveObject.transform.localPosition = Vector3.zero;
        mannequinInteractiveObject.transform.localEulerAngles = Vector3.zero;
        mannequinInteractiveObject.transform.localScale = Vector3.one;

        m_MannequinCharacterComponent = mannequinInteractiveObject.GetInteractiveComponent<CharacterComponent>();
        m_MannequinCharacterComponent.IsTrayCharacter = true;

        mannequinInteractiveObject.RegisterObject = false;
        mannequinInteractiveObject.Initialize();

        mannequinInteractiveObject.gameObject.SetActive(false);

        // Uses the same transform that LoadMannequinCustomizations passes to the outfit list.
        m_MannequinCharacterComponent.CharacterCustomizations.ParentForReturnCustomizationsTo = transform;
    }

    protected void LoadMannequinCustomizations()
    {
        m_CharacterOutfitList.LoadCustomizations(transform);
    }

    protected void SpinMainCharacter()
    {
        // A running spin is killed without completing, so its OnSpinDone cannot fire and start the
        // outfit timer a second time.
        if (m_SpinTweener != null)
        {
            m_SpinTweener.Kill(false);
        }

        // The rotation is reset to zero because LocalAxisAdd adds 720 degrees to the current
        // angle; two full turns then end facing the same way.
        m_MannequinCharacterComponent.InteractiveObject.transform.localEulerAngles = Vector3.zero;
        m_SpinTweener = m_MannequinCharacterComponent.InteractiveObject.transform.DOLocalRotate(new Vector3(0, 720, 0), SPIN_DURATION, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad).OnComplete(OnSpinDone);
        m_HalfSpinTimer.Start();
    }

    protected void OnHalfSpinDone()
    {
        CustomizeCharacterWithCustomizations(m_MannequinCharacterComponent, m_CharacterOutfitList.GetNextOutfit(RalvovikStoreBox.eStoreSequenceType.ANY));
        PlayNextPose();
    }

    protected void OnSpinDone()
    {
        // The outfit countdown restarts only after the spin ends, so one cycle lasts 3 seconds of
        // display plus 0.5 seconds of spinning, 3.5 seconds in all.
        m_ChangeOutfitTimer.Start();
    }

    protected void PlayNextPose()
    {
        m_MannequinCharacterComponent.CharacterAnimationController.PlayBodyAnimation(GameEnums.eCharacterAnimation.MANNEQUIN_POSES);
        // The pose animation is triggered first, then its variant is picked from the shuffle bag.
        m_MannequinCharacterComponent.CharacterAnimationController.SetBodyAnimatorFloat(GameEnums.eCharacterAnimationFloats.MANNEQUIN_INDEX, m_ShuffleAnimationBag.Next());
    }

    protected void CustomizeCharacterWithCustomizations(CharacterComponent characterComponent, List<CharacterCustomizationComponent> characterCustomizationComponents)
    {
        // Every current customization is cleared first, so an empty list leaves the mannequin with
        // none; each item's object is activated before it is handed to the character.
        characterComponent.CharacterCustomizations.RemoveAllCustomizations();
        for (int i = 0; i < characterCustomizationComponents.Count; i++)
        {
            characterCustomizationComponents[i].InteractiveObject.gameObject.SetActive(true);
            characterComponent.CharacterCustomizations.OnCustomizationDroppedOnCharacter(characterCustomizationComponents[i]);
        }
    }
}
