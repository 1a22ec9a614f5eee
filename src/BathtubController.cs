/*
 * Runs a bathtub as a four-state machine (EMPTY, FILLING, FILLED, DRAINING), driven by faucet taps
 * and by four timers that this component ticks every frame. Nothing is wired until the
 * SaveLoadHandler reports all interactive objects initialized. At that point Init hooks the
 * faucet, both character anchors, the surface and the timers' done callbacks, and OnDestroy
 * removes the same handlers. A tap that leaves an empty tub's faucet pouring starts filling. Once
 * the faucet is off and no character or item is in the tub, a wait timer leads to DRAINING and
 * then back to EMPTY.
 */
using UnityEngine;
using static GameEnums;

public class BathtubController : MonoBehaviour
{
    #region Protected Enum
    /// <summary>
    /// States advance EMPTY, FILLING, FILLED, DRAINING and back to EMPTY; SetBathtubState is the
    /// only place the current state changes.
    /// </summary>
    public enum eBathtubState
    {
        EMPTY,
        FILLING,
        FILLED,
        DRAINING
    }
    #endregion

    #region Protected Consts
    protected const float WATER_FILLING_PROCESS_DURATION = 1.5f;
    protected const float WATER_DRAINING_PROCESS_DURATION = 1.5f;
    /// <summary>
    /// Set as the pre-drain wait right after the tub fills. The short wait below replaces it
    /// whenever an item or character leaves, so a tub that was used and then emptied drains sooner
    /// than an untouched one.
    /// </summary>
    protected const float WAIT_BEFORE_DRAINING_LONG_DURATION = 300;
    protected const float WAIT_BEFORE_DRAINING_SHORT_DURATION = 10f;
    /// <summary>
    /// Delay after a tap that leaves the faucet pouring on a FILLING or FILLED tub, before the
    /// faucet is stopped and draining is considered.
    /// </summary>
    protected const float WAIT_BEFORE_CLOSE_HANDLE_DURATION = 1.50f;
    #endregion

    #region Inspector Protected Fields
    [SerializeField] protected SaveLoadHandler m_SaveLoadHandler = null;
    [SerializeField] protected BathtubFaucetLiquidPourerComponent m_Faucet = null;
    [SerializeField] protected BathtubWaterComponent m_BathWater = null;
    [SerializeField] protected BathtubCharacterAnimationAnchorComponent m_HumanCharacterAnimationAnchor = null;
    [SerializeField] protected CharacterAnimationAnchorComponent m_AnimalCharacterAnimationAnchor = null;
    [SerializeField] protected BathtubTransformationComponent m_Transformation = null;
    [SerializeField] protected BathtubSurfaceComponent m_Surface = null;
    [SerializeField] protected ArrowHintComponent m_ArrowHintComponent = null;
    #endregion

    #region Protected Fields
    protected Timer m_FillWaterProcessTimer = new Timer(WATER_FILLING_PROCESS_DURATION);
    protected Timer m_DrainingWaterProcessTimer = new Timer(WATER_DRAINING_PROCESS_DURATION);
    /// <summary>
    /// Created with the long wait, but its StartTime is rewritten later: to 300 in OnBathtubFilled
    /// and to 10 after any removal.
    /// </summary>
    protected Timer m_BeforeDrainingTimer = new Timer(WAIT_BEFORE_DRAINING_LONG_DURATION);
    protected Timer m_WaitBeforeCloseFaucetHandlesTimer = new Timer(WAIT_BEFORE_CLOSE_HANDLE_DURATION);
    /// <summary>
    /// Backing delegate for OnBathtubStatusChanged; SetBathtubState invokes it with true for FILLED
    /// and false for every other state.
    /// </summary>
    protected System.Action<bool> m_OnBathtubStatusChanged;
    #endregion

    #region Properties
    private eBathtubState m_BathtubState;

    /// <summary>
    /// Removing before adding keeps each handler registered at most once, so subscribing twice
    /// still gives one call per state change; removing an absent handler is a no-op.
    /// </summary>
    public event System.Action<bool> OnBathtubStatusChanged
    {
        add
        {
            this.m_OnBathtubStatusChanged -= value;
            this.m_OnBathtubStatusChanged += value;
        }
        remove
        {
            this.m_OnBathtubStatusChanged -= value;
        }
    }
    #endregion

    #region Unity Method
    /// <summary>
    /// Init is deferred until the SaveLoadHandler has initialized every interactive object; without
    /// a handler Init never runs, no events are hooked and the state stays at its default value,
    /// EMPTY.
    /// </summary>
    public void Awake()
    {
        if (this.m_SaveLoadHandler != null)
            this.m_SaveLoadHandler.OnAllInteractiveObjectsInitialized += this.Init;
    }

    /// <summary>
    /// Ticks all four timers each frame; their m_OnDone handlers, hooked in Init, carry out the
    /// state changes.
    /// </summary>
    public void Update()
    {
        this.m_FillWaterProcessTimer.Update();
        this.m_BeforeDrainingTimer.Update();
        this.m_DrainingWaterProcessTimer.Update();
        this.m_WaitBeforeCloseFaucetHandlesTimer.Update();
    }

    /// <summary>
    /// Mirrors the subscriptions made in Init; unsubscribing a handler that was never added is a
    /// no-op, so this also works when Init never ran.
    /// </summary>
    public void OnDestroy()
    {
        if (this.m_SaveLoadHandler != null)
            this.m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= this.Init;

        if (this.m_Faucet != null)
            this.m_Faucet.m_OnTapped -= this.OnFaucetTapped;

        if (this.m_HumanCharacterAnimationAnchor != null)
        {
            this.m_HumanCharacterAnimationAnchor.m_OnCharacterAdded -= this.OnCharacterAddedToTub;
            this.m_HumanCharacterAnimationAnchor.m_OnCharacterRemoved -= this.OnCharacterRemovedFromTub;
            this.m_HumanCharacterAnimationAnchor.OnPreCharacterRemoval -= this.OnPreCharacterRemovalFromTub;
        }
        if (this.m_AnimalCharacterAnimationAnchor != null)
        {
            this.m_AnimalCharacterAnimationAnchor.m_OnCharacterAdded -= this.OnCharacterAddedToTub;
            this.m_AnimalCharacterAnimationAnchor.m_OnCharacterRemoved -= this.OnCharacterRemovedFromTub;
            this.m_AnimalCharacterAnimationAnchor.OnPreCharacterRemoval -= this.OnPreCharacterRemovalFromTub;
        }

        if (this.m_Surface != null)
        {
            this.m_Surface.m_OnDetached -= this.OnItemRemovedFromTub;
            this.m_Surface.m_OnAttached -= this.OnItemAddedToTub;
        }

        this.m_FillWaterProcessTimer.m_OnDone -= this.OnBathtubFilled;
        this.m_DrainingWaterProcessTimer.m_OnDone -= this.OnBathtubEmpty;
        this.m_BeforeDrainingTimer.m_OnDone -= this.OnBathtubDraining;
        this.m_WaitBeforeCloseFaucetHandlesTimer.m_OnDone -= this.OnWaitCloseHandlesTimerDone;

        this.m_FillWaterProcessTimer.Stop();
        this.m_DrainingWaterProcessTimer.Stop();
        this.m_BeforeDrainingTimer.Stop();
        this.m_WaitBeforeCloseFaucetHandlesTimer.Stop();

        // Drops every status listener so none outlives this component.
        this.m_OnBathtubStatusChanged = null;

        // The instance check covers teardown order, where the AudioManager may already be
        // destroyed.
        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("BathtubAmbienceSFX", this.gameObject))
            AudioManager.Instance.StopLooping3DSFX("BathtubAmbienceSFX", this.gameObject);
    }
    #endregion

    #region Protected Functions
    /// <summary>
    /// Unsubscribes itself first so a repeated completion notification would not run this wiring
    /// again.
    /// </summary>
    private void Init()
    {
        if (this.m_SaveLoadHandler != null)
            this.m_SaveLoadHandler.OnAllInteractiveObjectsInitialized -= this.Init;

        if (this.m_Faucet != null)
            this.m_Faucet.m_OnTapped += this.OnFaucetTapped;

        if (this.m_HumanCharacterAnimationAnchor != null)
        {
            this.m_HumanCharacterAnimationAnchor.m_OnCharacterAdded += this.OnCharacterAddedToTub;
            this.m_HumanCharacterAnimationAnchor.m_OnCharacterRemoved += this.OnCharacterRemovedFromTub;
            this.m_HumanCharacterAnimationAnchor.OnPreCharacterRemoval += this.OnPreCharacterRemovalFromTub;
        }
        if (this.m_AnimalCharacterAnimationAnchor != null)
        {
            this.m_AnimalCharacterAnimationAnchor.m_OnCharacterAdded += this.OnCharacterAddedToTub;
            this.m_AnimalCharacterAnimationAnchor.m_OnCharacterRemoved += this.OnCharacterRemovedFromTub;
            this.m_AnimalCharacterAnimationAnchor.OnPreCharacterRemoval += this.OnPreCharacterRemovalFromTub;
        }

        if (this.m_Surface != null)
        {
            this.m_Surface.m_OnDetached += this.OnItemRemovedFromTub;
            this.m_Surface.m_OnAttached += this.OnItemAddedToTub;
        }

        this.m_FillWaterProcessTimer.m_OnDone += this.OnBathtubFilled;
        this.m_FillWaterProcessTimer.IsHandlingPauseManager = true;

        this.m_BeforeDrainingTimer.m_OnDone += this.OnBathtubDraining;
        this.m_BeforeDrainingTimer.IsHandlingPauseManager = true;

        this.m_DrainingWaterProcessTimer.m_OnDone += this.OnBathtubEmpty;
        this.m_DrainingWaterProcessTimer.IsHandlingPauseManager = true;

        this.m_WaitBeforeCloseFaucetHandlesTimer.m_OnDone += this.OnWaitCloseHandlesTimerDone;
        this.m_WaitBeforeCloseFaucetHandlesTimer.IsHandlingPauseManager = true;

        this.m_Transformation.InitializedByBathtubController(this);
        this.m_HumanCharacterAnimationAnchor.InitializedByBathtubController(this);

        // Every session starts empty, and listeners are told false.
        this.SetBathtubState(eBathtubState.EMPTY);
    }

    /// <summary>
    /// Starts the anchor's sit-animation switch only when the tub is FILLED, the seated character
    /// has the HUMAN attribute, and no hand slot (left, right or both) holds an object. A null
    /// anchor does nothing; the caller's as-cast produces null for an anchor that is not a
    /// BathtubCharacterAnimationAnchorComponent.
    /// </summary>
    private void TryStartSitAnimationSwitchProcess(BathtubCharacterAnimationAnchorComponent bathtubCharacterAnimationAnchorComponent)
    {
        if (bathtubCharacterAnimationAnchorComponent != null)
        {
            InteractiveObject characterInteractiveObject = bathtubCharacterAnimationAnchorComponent.Character;
            if (this.m_BathtubState == eBathtubState.FILLED && characterInteractiveObject != null && characterInteractiveObject.Attributes.Contains(eAttributes.HUMAN))
            {
                CharacterHandsManager currentCharacterHandsManager = characterInteractiveObject.GetInteractiveComponent<CharacterComponent>().CharacterHandsManager;
                if (currentCharacterHandsManager != null && !currentCharacterHandsManager.ContainsObjectInHand(eCharacterHand.LEFT) && !currentCharacterHandsManager.ContainsObjectInHand(eCharacterHand.RIGHT) && !currentCharacterHandsManager.ContainsObjectInHand(eCharacterHand.BOTH))
                    bathtubCharacterAnimationAnchorComponent.StartSitAnimationSwitchTimer();
            }
        }
    }

    /// <summary>
    /// Walks the list backwards so the remaining indices stay valid if DetachObject removes the
    /// entry from AttachedObjects; each detached object is then passed to Spawn(-1, true).
    /// </summary>
    private void RemoveAllItemsOnSurface()
    {
        System.Collections.Generic.List<InteractiveObject> attachedObjects = this.m_Surface.AttachedObjects;
        if (attachedObjects != null)
        {
            for (int i = attachedObjects.Count - 1; i >= 0; i--)
            {
                InteractiveObject objectToDetach = attachedObjects[i];
                this.m_Surface.DetachObject(objectToDetach);
                objectToDetach.Spawn(-1, true);
            }
        }
    }

    /// <summary>
    /// Starts the pre-drain wait only when the tub holds water (FILLED or FILLING), the faucet is
    /// not pouring, the surface has no items and neither anchor has a character. The wait length is
    /// whatever StartTime was set last: 300 after filling, 10 after a removal. A failed check
    /// leaves the timer as it is, so a wait already running keeps running.
    /// </summary>
    private void TryStartWaterDrainProcess()
    {
        if ((this.m_BathtubState == eBathtubState.FILLED || this.m_BathtubState == eBathtubState.FILLING) && !this.m_Faucet.IsPouring && this.m_Surface.AttachedObjects.Count == 0 && this.m_HumanCharacterAnimationAnchor.Character == null && this.m_AnimalCharacterAnimationAnchor.Character == null)
            this.m_BeforeDrainingTimer.Start();
    }

    private void StopBeforeDrainingTimer()
    {
        this.m_BeforeDrainingTimer.Stop();
    }
    #endregion

    #region Event Functions
    /// <summary>
    /// Reads IsPouring after the tap and picks one of three branches. Taps while DRAINING, or taps
    /// that leave an EMPTY tub's faucet stopped, change nothing.
    /// </summary>
    private void OnFaucetTapped()
    {
        if (this.m_Faucet != null)
        {
            // Example: on an EMPTY tub the tap turns the faucet on, the state becomes FILLING and
            // the 1.5 fill timer starts; when it ends, OnBathtubFilled sets FILLED.
            if (this.m_BathtubState == eBathtubState.EMPTY && this.m_Faucet.IsPouring)
            {
                this.SetBathtubState(eBathtubState.FILLING);

                this.m_BathWater.Fill();
                this.m_Faucet.ArrowHint.StopHintAnimation();
                this.m_FillWaterProcessTimer.Start();
                AudioManager.Instance.Play3DSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.transform, "BDH_Bath_BathFill", AudioService.IN_GAME_3D_SFX_DATA);
            }
            else if ((this.m_BathtubState == eBathtubState.FILLED || this.m_BathtubState == eBathtubState.FILLING) && this.m_Faucet.IsPouring)
            {
                // The faucet is running on a tub that already has water: cancel any pending drain
                // and stop the faucet after the close-handles delay rather than at once.
                this.m_BeforeDrainingTimer.Stop();
                this.m_WaitBeforeCloseFaucetHandlesTimer.Start();
                AudioManager.Instance.Play3DSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.transform, "BDH_Bath_BathFill", AudioService.IN_GAME_3D_SFX_DATA);
            }
            else if ((this.m_BathtubState == eBathtubState.FILLED || this.m_BathtubState == eBathtubState.FILLING) && !this.m_Faucet.IsPouring)
            {
                // The faucet is now off on a tub with water, so the drain wait starts if nothing
                // else is in the tub.
                this.TryStartWaterDrainProcess();
            }
        }
    }

    /// <summary>
    /// Listeners receive whether the new state is FILLED, so FILLING, DRAINING and EMPTY all report
    /// false.
    /// </summary>
    private void SetBathtubState(eBathtubState newState)
    {
        this.m_BathtubState = newState;
        if (this.m_OnBathtubStatusChanged != null)
            this.m_OnBathtubStatusChanged(newState == eBathtubState.FILLED);
    }

    /// <summary>
    /// Runs when the fill timer ends.
    /// </summary>
    private void OnBathtubFilled()
    {
        this.SetBathtubState(eBathtubState.FILLED);

        // The Contains check keeps BATH_BOMB in the hint list at most once across repeated fills;
        // OnBathtubDraining takes it out again.
        if (this.m_ArrowHintComponent != null && !this.m_ArrowHintComponent.AttributeInclusionList.Contains(GameEnums.eAttributes.BATH_BOMB))
            this.m_ArrowHintComponent.AttributeInclusionList.Add(GameEnums.eAttributes.BATH_BOMB);

        // The loop is not restarted if it is already playing for this object; OnBathtubEmpty and
        // OnDestroy stop it.
        if (!AudioManager.Instance.IsLooping3DSFXPlaying("BathtubAmbienceSFX", this.gameObject))
            AudioManager.Instance.Play3DLoopingSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.transform, "BDH_Patio_Pool_Amb", "BDH_Patio_Pool_Amb", "BDH_Patio_Faucet_END", "BathtubAmbienceSFX", AudioService.IN_GAME_3D_SFX_DATA);
        
        // The surface is only re-enabled here, after OnBathtubDraining disabled it.
        if (this.m_Surface != null)
            this.m_Surface.DisableSurface = false;
        if (this.m_HumanCharacterAnimationAnchor != null)
        {
            this.m_HumanCharacterAnimationAnchor.DisableAnchor = false;
            this.TryStartSitAnimationSwitchProcess(this.m_HumanCharacterAnimationAnchor);
        }
        if (this.m_Faucet != null)
        {
            // Stop runs before the drain check, which needs a faucet that is not pouring.
            // StartTime goes back to 300 because an earlier removal may have left it at 10.
            this.m_Faucet.Stop();
            this.m_BeforeDrainingTimer.StartTime = WAIT_BEFORE_DRAINING_LONG_DURATION;
            this.TryStartWaterDrainProcess();
        }
    }

    /// <summary>
    /// Runs when the pre-drain wait ends.
    /// </summary>
    private void OnBathtubDraining()
    {
        if (this.m_ArrowHintComponent != null && this.m_ArrowHintComponent.AttributeInclusionList.Contains(GameEnums.eAttributes.BATH_BOMB))
            this.m_ArrowHintComponent.AttributeInclusionList.Remove(GameEnums.eAttributes.BATH_BOMB);

        // The state becomes DRAINING before the items below are removed. Any OnItemRemovedFromTub
        // raised by the detaching then fails the FILLED/FILLING check in TryStartWaterDrainProcess
        // and cannot restart the pre-drain wait.
        this.SetBathtubState(eBathtubState.DRAINING);

        this.m_BathWater.Drain();
        this.m_DrainingWaterProcessTimer.Start();

        if (this.m_Surface != null)
        {
            this.m_Surface.DisableSurface = true;
            this.RemoveAllItemsOnSurface();
        }
        if (this.m_HumanCharacterAnimationAnchor != null)
        {
            // The anchor stays disabled for the whole drain; OnBathtubEmpty turns it back on.
            this.m_HumanCharacterAnimationAnchor.DisableAnchor = true;
            this.m_HumanCharacterAnimationAnchor.OnSitAnimationSwitch();
        }

        if (this.m_Transformation != null)
        {
            this.m_Transformation.DrainBathtubFoam();
            this.m_Transformation.LerpToOriginalWaterColor();
        }

        AudioManager.Instance.Play3DSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, this.transform, "BDH_Bath_BathDrain", AudioService.IN_GAME_3D_SFX_DATA);
    }

    /// <summary>
    /// Runs when the draining timer ends. The human anchor is usable again at once, while the
    /// surface stays disabled until the next OnBathtubFilled.
    /// </summary>
    private void OnBathtubEmpty()
    {
        this.SetBathtubState(eBathtubState.EMPTY);

        if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("BathtubAmbienceSFX", this.gameObject))
            AudioManager.Instance.StopLooping3DSFX("BathtubAmbienceSFX", this.gameObject);

        if (this.m_HumanCharacterAnimationAnchor != null)
            this.m_HumanCharacterAnimationAnchor.DisableAnchor = false;
    }

    /// <summary>
    /// Any character entering cancels a pending drain, and the sit switch is attempted only for a
    /// bathtub-type anchor. The character's dripping stain is switched off while it is in the tub.
    /// </summary>
    private void OnCharacterAddedToTub(CharacterAnimationAnchorComponent characterAnchorComponent)
    {
        this.TryStartSitAnimationSwitchProcess(characterAnchorComponent as BathtubCharacterAnimationAnchorComponent);
        this.StopBeforeDrainingTimer();

        if (characterAnchorComponent.Character != null)
        {
            WaterDrippingStainComponent waterDrippingStainComponent = characterAnchorComponent.Character.GetInteractiveComponent<WaterDrippingStainComponent>();
            if (waterDrippingStainComponent != null)
                waterDrippingStainComponent.SetActive(false);
        }
    }

    /// <summary>
    /// Only a character leaving a FILLED tub gets its dripping stain switched back on; leaving in
    /// any other state keeps it off.
    /// </summary>
    private void OnPreCharacterRemovalFromTub(CharacterAnimationAnchorComponent characterAnchorComponent)
    {
        if (this.m_BathtubState == eBathtubState.FILLED && characterAnchorComponent.Character != null)
        {
            WaterDrippingStainComponent waterDrippingStainComponent = characterAnchorComponent.Character.GetInteractiveComponent<WaterDrippingStainComponent>();
            if (waterDrippingStainComponent != null)
                waterDrippingStainComponent.SetActive(true);
        }
    }

    /// <summary>
    /// Example: the last character leaves a FILLED tub with an empty surface and a stopped faucet.
    /// StartTime becomes 10, the wait starts, and draining follows after 10 instead of 300.
    /// StartTime stays 10 even if the check fails, until OnBathtubFilled sets it back to 300.
    /// </summary>
    private void OnCharacterRemovedFromTub(CharacterAnimationAnchorComponent characterAnchorComponent)
    {
        this.m_BeforeDrainingTimer.StartTime = WAIT_BEFORE_DRAINING_SHORT_DURATION;
        this.TryStartWaterDrainProcess();
    }

    /// <summary>
    /// Same short-wait rule as for a character leaving.
    /// </summary>
    private void OnItemRemovedFromTub(UnityEngine.Transform myTransform, InteractiveObject myInteractiveObject)
    {
        this.m_BeforeDrainingTimer.StartTime = WAIT_BEFORE_DRAINING_SHORT_DURATION;
        this.TryStartWaterDrainProcess();
    }

    /// <summary>
    /// Only cancels the pending drain; when the item leaves, OnItemRemovedFromTub may start it
    /// again.
    /// </summary>
    private void OnItemAddedToTub(UnityEngine.Transform myTransform, InteractiveObject myInteractiveObject)
    {
        this.StopBeforeDrainingTimer();
    }

    /// <summary>
    /// Fires 1.5 after a tap that left the faucet running on a tub with water. The faucet is
    /// stopped, then draining is considered using the StartTime set last.
    /// </summary>
    private void OnWaitCloseHandlesTimerDone()
    {
        if (this.m_Faucet != null)
            this.m_Faucet.Stop();

        this.TryStartWaterDrainProcess();
    }
    #endregion
}
