/*
 * Holds the particle systems and tweens behind a cooking tool's visual effects. PlaySteam starts
 * every steam system. OnVFXAnimationDone stops the steam and the splash, then raises
 * OnAnimationDone to its subscribers. KillTweens tears down the tool sequence, the anchor-parent
 * tweener and the ingredient-anchor sequences, and OnDestroy calls it after the base cleanup.
 */
using System;
using System.Collections.Generic;
using TelraTia;
using DG.Tweening;
using UnityEngine;

public class CookingVFXComponent : VFXComponent
{
    protected const float SQUASH_SCALING_DURATION = 0.25f;
    
    protected const float SQUASH_SCALING_X_DOWN = 1.25f;
    
    protected const float SQUASH_SCALING_Y_DOWN = 0.75f;
    
    protected const float SQUASH_SCALING_X_ORIGINAL = 1f;
    
    protected const float SQUASH_SCALING_Y_ORIGINAL = 1f;

    protected const int DELAY_MODULO_ANCHOR_INDEX = 3;
    
    protected const float ZERO_DELAY_DURATION = 0f;
    
    protected const float DELAY_DURATION = 0.5f;
    //--------------------------------------------------
    // Variables
    //--------------------------------------------------
    //
    
    [SerializeField, Header("VFX Properties")]
    protected Transform m_CookingTool;
    
    [SerializeField]
    protected Transform m_AnchorsParent;
    
    [SerializeField]
    protected float m_AnimationDuration;
    
    [SerializeField, Header("Cooking Particle Effects")]
    protected List<Transform> m_IngredientAnchors = new List<Transform>(4);
    
    [SerializeField]
    protected List<ParticleSystem> m_Steam;
    
    [SerializeField]
    protected ParticleSystem m_ParticleSplash;
    
    [SerializeField]
    protected ParticleSystem m_Poof;
    
    [SerializeField]
    protected ParticleSystem m_Stars;
    
    /// <summary>
    /// One sequence per ingredient anchor; KillTweens destroys each non-null entry but leaves the
    /// list itself filled.
    /// </summary>
    protected List<Sequence> m_IngredientsAnchorSequences = new List<Sequence>();

    protected Sequence m_CookingToolSequence;
    
    protected Tweener m_AnchorParentTweener;

    /// <summary>
    /// Backing delegate for OnAnimationDone.
    /// </summary>
    protected Action m_OnVFXAnimationDone;
    
    //-----------------------------------------------------
    // Implement Abstract members
    //-----------------------------------------------------
    #region Public Events
    //
    public event Action OnAnimationDone
    {
        add
        {
            // Removing the handler before adding it means a repeated subscription still registers
            // it once.
            m_OnVFXAnimationDone -= value;
            m_OnVFXAnimationDone += value;
        }

        remove
        {
            m_OnVFXAnimationDone -= value;
        }
    }
    #endregion

    //--------------------------------------------------
	// Overrides
	//--------------------------------------------------
	//
	protected override void OnDestroy()
	{
		base.OnDestroy();

		KillTweens();
	}
	
	//--------------------------------------------------
	// Methods
	//--------------------------------------------------
	//
	protected virtual void PlaySteam()
	{
		// Null entries in the steam list are skipped, as is a missing list.
		if (m_Steam != null)
		{
			for (int i = 0; i < m_Steam.Count; ++i)
			{
				var steamParticle = m_Steam[i];

				if (steamParticle != null)
				{
					steamParticle.Play();
				}
			}
		}
	}

	protected virtual void OnVFXAnimationDone()
	{
		// The steam and the splash are stopped before subscribers are notified, so handlers run
		// with the effects already stopped.
		if (m_Steam != null)
		{
			for (int i = 0; i < m_Steam.Count; ++i)
			{
				var steamParticle = m_Steam[i];

				if (steamParticle != null)
				{
					steamParticle.Stop();
				}
			}
		}

		if (m_ParticleSplash != null)
		{
			m_ParticleSplash.Stop();
		}
		
		if (m_OnVFXAnimationDone != null)
		{
			m_OnVFXAnimationDone();
		}
	}
	
	protected void KillTweens()
	{
		m_CookingToolSequence.Destroy();
		
		// The tweener field is nulled after Kill so a repeated KillTweens skips it; the sequence
		// fields and list entries are not cleared.
		if (m_AnchorParentTweener != null)
		{
			m_AnchorParentTweener.Kill();
			m_AnchorParentTweener = null;
		}
			
		for (int i = 0; i < m_IngredientsAnchorSequences.Count; ++i)
		{
			if (m_IngredientsAnchorSequences[i] != null)
			{
				m_IngredientsAnchorSequences[i].Destroy();
			}
		}
	}
	
	//--------------------------------------------------
	// CookingToolVFXAnimation
	//--------------------------------------------------
	//
	protected void PlayFinalPoof()
	{
		m_Poof.Play();
		
		m_Stars.Play();
	}
}
