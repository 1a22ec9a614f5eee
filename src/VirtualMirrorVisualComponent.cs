/*
 * Drives a mirror's visuals: on initialize it writes the mirror modifier's data into each
 * renderer's shared material, then starts a glitter particle effect. It replays the glitter
 * whenever a house transition's loading outro finishes, and unsubscribes from that event in
 * pre-destruction and in OnDestroy. m_CurrentParticleSystem tracks the effect that is playing, so
 * enable and disable can resume or stop it.
 */
using System.Collections.Generic;
using UnityEngine;

public class VirtualMirrorVisualComponent : VisualBehaviourComponent
{
    #region Members
    [SerializeField]
    protected MirrorModifier m_MirrorModifier = null;

    [SerializeField]
    protected ParticleSystem m_Glitter = null;

    [SerializeField]
    protected ParticleSystem m_NewItemGlitter = null;

    [SerializeField]
    protected bool m_IsPet = false;

    protected ParticleSystem m_CurrentParticleSystem = null;
    #endregion

    #region Functions

    /// <summary>
    /// Nothing plays here until PlayParticleSystem has chosen an effect at least once.
    /// </summary>
    protected void OnEnable()
    {
        if (m_CurrentParticleSystem != null)
        {
            m_CurrentParticleSystem.Play();
        }
    }

    protected void OnDisable()
    {
        if (m_CurrentParticleSystem != null)
        {
            m_CurrentParticleSystem.Stop();
        }
    }


    public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);

		// Update light ray array.
		for (int i = 0; i < m_Renderers.Count; ++i)
		{
			// Because this is the shared material, the change reaches every renderer that uses the
			// same material.
			m_MirrorModifier.UpdateMaterial(m_Renderers[i].sharedMaterial);
		}

		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone += PlayParticleSystem;
        PlayParticleSystem();
    }

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);
		// Removing a handler that is not subscribed has no effect, so the later removal in
		// OnDestroy is harmless.
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= PlayParticleSystem;
	}

    /// <summary>
    /// Stops the previous effect before choosing the next one. New-item glitter is used only for a
    /// pet when it is assigned and a pet clothing tray holds a new item; in every other case the
    /// plain glitter is used.
    /// </summary>
    public void PlayParticleSystem()
    {
        if (m_CurrentParticleSystem != null)
        {
            m_CurrentParticleSystem.Stop();
        }

        if( ( m_NewItemGlitter == null ) || ( !m_IsPet ) )
        {
             m_CurrentParticleSystem = m_Glitter;
        }
        else if ( IsTrayContainsNewItems() )
        {
            m_CurrentParticleSystem = m_NewItemGlitter;
        }
        else
        {
            m_CurrentParticleSystem = m_Glitter;
        }

        m_CurrentParticleSystem.Play();
    }

	protected override void OnDestroy()
	{
		base.OnDestroy();
		ApplicationServices.Instance.LoadingScreenService.m_OnHouseTransitionLoadingOutroDone -= PlayParticleSystem;
	}

    /// <summary>
    /// Checks only trays listed in the pet clothing trays and returns true at the first new item;
    /// it returns false when there are no such trays or they are empty.
    /// </summary>
    protected bool IsTrayContainsNewItems()
    {
        Dictionary<GameEnums.eTrayType, List<WinnableObject>> trayToItemListDICT = WinnableObjects.TabToItemList;

        foreach(KeyValuePair<GameEnums.eTrayType, List<WinnableObject>> kvp in trayToItemListDICT)
        {
            if (GameConstants.PET_CLOTHING_TRAYS.Contains(kvp.Key))
            {
                List<WinnableObject> list = kvp.Value;
                for(int i = 0, count = list.Count; i < count; ++i)
                {
                    if (list[ i ].IsNewItem)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion
}
