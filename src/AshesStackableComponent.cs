/*
 * Turns a pile of ashes into a short-lived object that disappears as soon as the player touches
 * it. Picking it up, or any stacking check made against it, starts VanishAshes. That takes the
 * ashes out of interaction, hides their visuals almost at once and, after VANISH_INTERVAL,
 * destroys the object and schedules in-game music to resume. A music stinger plays at most once
 * per 60 seconds across all ashes, tracked by a static timestamp.
 */
using DG.Tweening;
using UnityEngine;

public class AshesStackableComponent : StackableComponent
{
    #region Constants

    private const float VANISH_INTERVAL = 0.8f;
    private const float HIDE_VISUAL_TIME = 0.005f;

    #endregion

    #region Member Variables

    [SerializeField] protected ParticleSystem m_ParticleSystem = null;

    /// <summary>
    /// Holds the hide-then-destroy sequence; it is killed in OnDestroy so its callbacks cannot run
    /// on a destroyed object.
    /// </summary>
    private Sequence m_VanishSequence;

    /// <summary>
    /// Cleared while a drag is moving and restored when the drag ends, so stacking checks made
    /// during a drag do not start a vanish.
    /// </summary>
    private bool m_CanBeVanished = true;

    private bool m_IsVanishing;

    #endregion
    
    #region Unity methods

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_VanishSequence != null)
        {
            m_VanishSequence.Kill();
            m_VanishSequence = null;
        }
    }

    #endregion

    #region Public, protected & private methods

    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);
        
        // Ashes are spawned at runtime and are excluded from what the room saves.
        InteractiveObject.IsSavableByRoom = false;
        
        m_ParticleSystem.Play();
    }

    /// <summary>
    /// Never accepts anything. Being offered an object instead makes the ashes vanish, unless a
    /// vanish is already running or a drag is moving.
    /// </summary>
    public override bool IsInteractiveObjectAcceptable(InteractiveObject interactiveObject, bool ignoreReceivingItemStatus = false)
    {
        if (!m_IsVanishing && m_CanBeVanished)
        {
            VanishAshes();
        }

        return false;
    }

    public override void OnDragBegin()
    {
        base.OnDragBegin();
        
        VanishAshes();
    }

    public override void OnDragMoved()
    {
        base.OnDragMoved();
        m_CanBeVanished = false;
    }

    public override void OnDragEnd()
    {
        base.OnDragEnd();
        m_CanBeVanished = true;
    }

    /// <summary>
    /// Shared by every instance. It starts at zero, so no stinger plays until Time.time passes 60.
    /// </summary>
    private static float s_LastTimePlayedAshMusicStinger = 0;
    
    public void VanishAshes()
    {
        m_IsVanishing = true;
        
        // Removed from the interaction buffers first so nothing can pick or stack the ashes while
        // they disappear.
        GameServices.Instance.InteractionManagerService.UnregisterInteractiveObjectFromBuffers(InteractiveObject);
        InteractiveObject.IsDraggable = false;
        
        m_ParticleSystem.Play();

        m_VanishSequence = DOTween.Sequence();
        m_VanishSequence.InsertCallback(HIDE_VISUAL_TIME, HideVisual)
                        .AppendInterval(VANISH_INTERVAL)
                        .OnComplete(OnAshesVanished);

        if (Time.time - s_LastTimePlayedAshMusicStinger > 60)
        {
            s_LastTimePlayedAshMusicStinger = Time.time;
            AudioManager.Instance.StopMusic();
            AudioManager.Instance.PlayMusicAsSfx("BDH_Jingle_Neutral_3", true);
        }
    }

    protected void OnAshesVanished()
    {
        InteractiveObject.DidPlayerInitiateDestruction = true;
        InteractiveObject.StartDestruction();

        // Waits the stinger clip length minus the VANISH_INTERVAL already spent before restoring
        // in-game music; for example, a 3 s clip gives a 2.2 s wait.
        DelayCall.BySeconds(AudioManager.Instance.GetMusicClip("BDH_Jingle_Neutral_3").length - VANISH_INTERVAL, () =>
        {
            ApplicationServices.Instance.AudioService.TryPlayInGameMusic(true);
        });
    }

    protected void HideVisual()
    {
        InteractiveObject.GetInteractiveComponent<VisualBehaviourComponent>().VisualContainer.gameObject.SetActive(false);
    }

	#endregion
}
