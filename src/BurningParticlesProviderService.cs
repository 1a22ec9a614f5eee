/*
 * Keeps a fixed set of fire particle systems for burning objects to borrow. Init builds POOL_SIZE
 * copies of the prefab under this object and must run before any request or return.
 * RequestParticleSystem hands out and removes the first pooled instance, or null when none is
 * left. ReturnParticleSystemToPool stops and clears a system and reparents it here before adding
 * it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class BurningParticlesProviderService: MonoBehaviour
{
    #region Constants

    private const int POOL_SIZE = 10;
    private const string BURNING_PARTICLE_SYSTEM_PREFAB_PATH = "Prefabs/Gameplay/Effects/BurningVFX";

    #endregion

    #region Member Variables

    protected List<ParticleSystem> m_ParticleSystemPool;
	
    #endregion

    #region Public, protected & private methods
    
    public void Init()
    {
        InitializePool();
    }
    
    /// <summary>
    /// Clears the list only; the instances stay as children of this object.
    /// </summary>
    public void CleanUp()
    {
        m_ParticleSystemPool.Clear();
    }
    
    public ParticleSystem RequestParticleSystem()
    {
        // For example, with 10 pooled systems and 10 fires burning, an 11th request gets null.
        if (m_ParticleSystemPool.Count > 0)
        {
            ParticleSystem obj = m_ParticleSystemPool[0];
            m_ParticleSystemPool.Remove(obj);
            return obj;
        }
        
        return null;
    }

    public void ReturnParticleSystemToPool(ParticleSystem particleSystem)
    {
        particleSystem.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        
        particleSystem.transform.parent = transform;
        particleSystem.transform.localPosition = Vector3.zero;
		
        m_ParticleSystemPool.Add(particleSystem);
    }

    private void InitializePool()
    {
        m_ParticleSystemPool = new List<ParticleSystem>();
        ParticleSystem particleSystem = Resources.Load<ParticleSystem>(BURNING_PARTICLE_SYSTEM_PREFAB_PATH);

        // If the prefab is missing, the pool stays empty and every request returns null.
        if (particleSystem != null)
        {
            for (int i = 0; i < POOL_SIZE; i++)
            {
                m_ParticleSystemPool.Add(Instantiate(particleSystem, transform));
            }
        }
    }

    #endregion
}
