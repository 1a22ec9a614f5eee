/*
 * Plays or stops each listed particle system alongside the base VFX behaviour; the list has no
 * default, so it must be assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleVFXComponent : VFXComponent
{
	[SerializeField]
	private List<ParticleSystem> m_ParticleSystems;

	public override void PlayVFX()
	{
		base.PlayVFX();
		for (int i = 0; i < m_ParticleSystems.Count; i++)
		{
			m_ParticleSystems[i].Play();
		}
	}

	public override void StopVFX()
	{
		base.StopVFX();
		for (int i = 0; i < m_ParticleSystems.Count; i++)
		{
			m_ParticleSystems[i].Stop();
		}
	}
}
