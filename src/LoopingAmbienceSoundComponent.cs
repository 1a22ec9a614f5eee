/*
 * Starts a 3D looping ambience under m_SFXAnchor when initialized and stops it when destruction
 * starts. The table maps each id to its start, loop and end sound handles in that order; NONE or
 * an unmapped id plays nothing. Stopping is matched by the shared key together with the anchor.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoopingAmbienceSoundComponent : BaseInteractiveComponent
{
    public enum SFX_ID
    {
        NONE = 0,
        GARDEN_AMBIENCE = 1,
        GARDEN_POND_AMBIENCE = 2,
    }

    protected static readonly Dictionary<SFX_ID, List<string>> SFX_ID_TO_SFX_LOOP = new Dictionary<SFX_ID, List<string>>()
    {
        { SFX_ID.GARDEN_AMBIENCE, new List<string>() {"BDH_Garden_AMB_START", "BDH_Garden_AMB_LOOP", "BDH_Garden_AMB_END"}},
        {SFX_ID.GARDEN_POND_AMBIENCE, new List<string>() {"BDH_Garden_AMB_Pond_START", "BDH_Garden_AMB_Pond_LOOP", "BDH_Garden_AMB_Pond_END"}}
    };

    protected const string LOOPING_SFX_KEY = "LoopingAmbienceSFXKey";

    [SerializeField] protected SFX_ID m_SfxId;
    [SerializeField] protected GameObject m_SFXAnchor;
    
    // Public
    public override void Initialize(InteractiveObject interactiveObject)
    {
        base.Initialize(interactiveObject);

        if (m_SfxId != SFX_ID.NONE && SFX_ID_TO_SFX_LOOP.ContainsKey(m_SfxId))
        {
            List<string> SFXHandles = SFX_ID_TO_SFX_LOOP[m_SfxId];

            AudioManager.Instance.Play3DLoopingSFXUnderTransform(m_SFXAnchor, AudioManager.eSfxType.SFX,
                m_SFXAnchor.transform,
                SFXHandles[0],
                SFXHandles[1],
                SFXHandles[2],
                LOOPING_SFX_KEY,
                AudioService.ROOM_AMBIENCE_SFX_DATA);
        }
    }

    public override void StartDestruction(bool detachGameplayDependencies = false)
    {
        base.StartDestruction(detachGameplayDependencies);
        AudioManager.Instance.StopLooping3DSFX(LOOPING_SFX_KEY, m_SFXAnchor);
    }
}
