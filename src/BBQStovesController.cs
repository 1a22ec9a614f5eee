/*
 * Drives a grill with several burners from one on/off switch. ToggleButton sets every burner's
 * IsOn, then builds a combined mesh from the particle areas of burners that are on and hold food,
 * and emits sizzle particles over it. Stack changes on any burner arrive through each context's
 * m_OnStackableStatusChanged and rerun the same refresh without touching IsOn, tweens or buttons.
 * m_ParticleMeshes is the state the two steps share: UpdateStoves fills it and UpdateParticleMesh
 * reads it, so they must run in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BBQStovesController : MonoBehaviour
{
  protected const float LERP_DURATION = 1.0f;
  protected const int RATE_OVER_TIME_MIN = 3;
  protected const int RATE_OVER_TIME_MAX = 5;

  [SerializeField]
  protected List<BBQStoveTopProcessorContext> m_BurnerContext;

  [SerializeField]
  protected MeshRenderer m_CharcoalRenderer;

  [SerializeField]
  protected ParticleSystem m_SizzleParticleSystem;

  [SerializeField]
  protected GameObject m_GreenButton;

  [SerializeField]
  protected GameObject m_RedButton;

  protected List<MeshFilter> m_ParticleMeshes = new List<MeshFilter>();
  protected Material m_CharcoalMaterial;
  protected Mesh m_Mesh;
  protected Tweener m_Tweener;

  public List<BBQStoveTopProcessorContext> BurnerContext
  {
    get { return m_BurnerContext; }
  }

  protected void Start()
  {
    for (int i = 0; i < m_BurnerContext.Count; i++)
    {
      m_BurnerContext[i].m_OnStackableStatusChanged += StoveStackChanged;
    }

    // A private copy of the material lets the _TextureBlend tween change only this renderer; the
    // copy is destroyed in OnDestroy.
    m_CharcoalMaterial = new Material(m_CharcoalRenderer.sharedMaterial);
    m_CharcoalRenderer.sharedMaterial = m_CharcoalMaterial;
  }

  protected void OnDestroy()
  {
    for (int i = 0; i < m_BurnerContext.Count; i++)
    {
      m_BurnerContext[i].m_OnStackableStatusChanged -= StoveStackChanged;
    }
    KillTween();
    Destroy(m_CharcoalMaterial);

    if (m_Mesh != null)
    {
      Destroy(m_Mesh);
    }
    m_ParticleMeshes.Clear();

    m_BurnerContext.Clear();
  }

  public void ToggleButton(bool on)
  {
    UpdateStoves(on, true);
    UpdateParticleMesh();
  }

  /// <summary>
  /// With updateValues false, as from StoveStackChanged, the on argument has no effect. IsOn,
  /// overcooking, the BBQ sound, the tween and the buttons are left alone, and only the per-burner
  /// effects are refreshed from each burner's current state.
  /// </summary>
  protected void UpdateStoves(bool on, bool updateValues = true)
  {
    // Rebuilt from scratch on each call, so burners that were turned off or lost their food drop
    // out of the particle area.
    m_ParticleMeshes.Clear();

    if (m_BurnerContext.Count > 0)
    {
      for (int i = 0; i < m_BurnerContext.Count; i++)
      {
        var ctx = m_BurnerContext[i].ContainerTransformationComponent as BBQBurnerContainerTransformationComponent;

        if (ctx != null)
        {
          if (updateValues)
          {
            ctx.IsOn = on;
          }

          if (ctx.IsOn)
          {
            if (m_BurnerContext[i].CanPlayEffect())
            {
              m_ParticleMeshes.Add(m_BurnerContext[i].ParticleAreaMesh);
            }
            m_BurnerContext[i].TryPlaySteamEffect();
            m_BurnerContext[i].TryBeginProcess();
            PlayRangeSFX(i);
          }

          // Checks ctx.IsOn, not the requested value, so on a stack change cooking animations are
          // stopped only on burners that are off.
          if (!ctx.IsOn)
          {
            ctx.StopTransformationTACs();
          }
        }

        // Only an explicit switch-off stops overcooking and the burner's looping "BBQSFX" sound.
        if ((!on) && updateValues)
        {
          m_BurnerContext[i].TryStopOvercooking();
          AudioManager.Instance.StopLooping3DSFX("BBQSFX", m_BurnerContext[i].gameObject);
        }
      }
    }

    if (on)
    {
      if (updateValues)
      {
        // Killing the running tween first stops a quick off-on toggle from leaving two tweens
        // driving _TextureBlend. The blend runs to 1 when on and to 0 when off, over LERP_DURATION
        // seconds.
        KillTween();
        m_Tweener = m_CharcoalRenderer.sharedMaterial.DOFloat(1, "_TextureBlend", LERP_DURATION);

        m_GreenButton.SetActive(true);
        m_RedButton.SetActive(false);
      }
    }
    else
    {
      if (updateValues)
      {
        KillTween();
        m_Tweener = m_CharcoalRenderer.sharedMaterial.DOFloat(0, "_TextureBlend", LERP_DURATION);

        m_RedButton.SetActive(true);
        m_GreenButton.SetActive(false);
      }
    }
  }

  protected void UpdateParticleMesh()
  {
    if (m_ParticleMeshes.Count > 0)
    {
      if (m_Mesh != null)
      {
        Destroy(m_Mesh);
      }
      m_Mesh = new Mesh();

      List<CombineInstance> combine = new List<CombineInstance>();
      for (int i = 0; i < m_ParticleMeshes.Count; i++)
      {
        if (m_ParticleMeshes[i] != null)
        {
          CombineInstance c = new CombineInstance();
          c.subMeshIndex = 0;
          c.mesh = m_ParticleMeshes[i].sharedMesh;
          // Baking each burner's world matrix into the combined mesh puts its vertices in world
          // space.
          c.transform = m_ParticleMeshes[i].transform.localToWorldMatrix;

          combine.Add(c);
        }
      }

      m_Mesh.CombineMeshes(combine.ToArray());

      // Assign the mesh to each particle system's shape module, get the emission module to control the emit rate
      var shapeModule = m_SizzleParticleSystem.shape;
      shapeModule.shapeType = ParticleSystemShapeType.Mesh;
      shapeModule.mesh = m_Mesh;

      var emissionModule = m_SizzleParticleSystem.emission;
      ParticleSystem.MinMaxCurve rateCurve = emissionModule.rateOverTime;
      // Emission scales with the number of active areas: with two burners it is 6 to 10 particles
      // per second.
      rateCurve.constantMin = RATE_OVER_TIME_MIN * m_ParticleMeshes.Count;
      rateCurve.constantMax = RATE_OVER_TIME_MAX * m_ParticleMeshes.Count;

      emissionModule.rateOverTime = rateCurve;

      // With the system at the origin, the world-space vertices line up with the burners.
      m_SizzleParticleSystem.transform.position = Vector3.zero;

      // Start playing the particle
      m_SizzleParticleSystem.Play();
    }
    else
    {
      // When no burner qualifies, emission stops and the previous combined mesh stays until the
      // next rebuild.
      m_SizzleParticleSystem.Stop();
    }
  }

  protected void StoveStackChanged()
  {
    UpdateStoves(false, false);
    UpdateParticleMesh();
  }

  protected void KillTween()
  {
    if (m_Tweener != null)
    {
      m_Tweener.Kill();
      m_Tweener = null;
    }
  }

  /// <summary>
  /// This function is to play BBQ sfx. The reason for setting name and max distance inline is to save list allocation for each trigger event.
  /// </summary>
  /// <param name="index">Index value is either 0 or 1. Represents specfic range.</param>
  private void PlayRangeSFX(int index)
  {
    string[] audioEventNames_Left = new string[] { "BDH_Patio_BBQ1_START", "BDH_Patio_BBQ1_LOOP", "BDH_Patio_BBQ1_END" };
    string[] audioEventNames_Right = new string[] { "BDH_Patio_BBQ2_START", "BDH_Patio_BBQ2_LOOP", "BDH_Patio_BBQ2_END" };
    // Index 0 picks the first set of events and any other index the second; the index also selects
    // the burner the sound is attached to.
    string[] audioEventNames = index == 0 ? audioEventNames_Left : audioEventNames_Right;
    AudioManager.Instance.TryPlay3DLoopingSFXUnderTransform(m_BurnerContext[index].gameObject, AudioManager.eSfxType.SFX,
                                                             m_BurnerContext[index].transform, audioEventNames[0], audioEventNames[1], audioEventNames[2],
                                                             "BBQSFX",
                                                             new AudioManager.AudioSourceData() { m_MaxDistance = 15f, m_Volume = 0.75f });
  }
}
