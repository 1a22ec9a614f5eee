/*
 * A tappable shower faucet that flips between on and off with each tap. Turning it on plays the
 * water particles, rotates both handles to their open angles over one second and starts a looping
 * faucet sound; turning it off reverses all three. After each toggle it raises ShowerTapped with
 * the new state. StartShower and StopShower are public so other code can change the water without
 * a tap, but they do not raise the event. Initialize sets the state to off and creates the arrow
 * hint.
 */
using TelraTia.Extensions;
using DG.Tweening;
using System;
using UnityEngine;

public class ShowerTapComponent : BaseTapOpenComponent
{
  private const int LEFT_FAUCET_ANGLE = 50;
  private const int RIGHT_FAUCET_ANGLE = 330;

  private Action<ShowerPlacementActivity.eShowerActivityState> m_ShowerTapped;
  /// <summary>
  /// Only SHOWER_ON or SHOWER_OFF is stored here, so the tap switch covers every state this class
  /// sets.
  /// </summary>
  private ShowerPlacementActivity.eShowerActivityState m_ShowerState;

  [SerializeField]
  private ShowerVFXController m_ShowerVFX;
  [Header("Hint System")]
  [SerializeField]
  private BaseArrowHint m_HintPrefab;
  [SerializeField]
  private Transform m_HintAnchor;

  [Header("Shower Faucet")]
  [SerializeField]
  private Transform m_LeftFaucet;
  [SerializeField]
  private Transform m_RightFaucet;

  private Tweener m_LeftFaucetTweener;
  private Tweener m_RightFaucetTweener;

  private BaseArrowHint m_ArrowHint;
  public BaseArrowHint ArrowHint { get { return m_ArrowHint; } }



  public event Action<ShowerPlacementActivity.eShowerActivityState> ShowerTapped
  {
    add
    {
      // Removing before adding means a handler subscribed twice still runs once per tap.
      m_ShowerTapped -= value;
      m_ShowerTapped += value;
    }
    remove
    {
      m_ShowerTapped -= value;
    }
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();

    // Drops every listener on the base tap delegate along with this object.
    m_OnTapped = null;

    StopCleanTweeners();
    if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("ShowerFaucetSFX", this.gameObject))
    {
      AudioManager.Instance.StopLooping3DSFX("ShowerFaucetSFX", this.gameObject);
    }
  }

  public override void Initialize(InteractiveObject interactiveObject)
  {
    base.Initialize(interactiveObject);
    m_ShowerState = ShowerPlacementActivity.eShowerActivityState.SHOWER_OFF;

    // ArrowHint stays null until this runs, so callers need Initialize first.
    m_ArrowHint = Instantiate(m_HintPrefab, m_HintAnchor);
    m_ArrowHint.transform.ResetLocalValues();
    m_ArrowHint.Init();
  }

  public override void OnTapped()
  {
    base.OnTapped();
    OnShowerTapped();
  }

  public void StartShower()
  {
    m_ShowerVFX.PlayParticlesVFX();

    RotateTap(true);

    m_ShowerState = ShowerPlacementActivity.eShowerActivityState.SHOWER_ON;

    // This guard stops a second faucet loop when the water is started while already running.
    if (!AudioManager.Instance.IsLooping3DSFXPlaying("ShowerFaucetSFX", gameObject))
    {
      AudioManager.Instance.Play3DLoopingSFXUnderTransform(gameObject, AudioManager.eSfxType.SFX, transform
       , "TORROFEN_Bath_ShowerFaucet_START"
       , "TORROFEN_Bath_ShowerFaucet_LOOP"
       , "TORROFEN_Bath_ShowerFaucet_END"
       , "ShowerFaucetSFX"
       , AudioService.IN_GAME_3D_SFX_DATA);
    }

  }

  public void StopShower()
  {
    m_ShowerVFX.StopParticlesVFX();

    RotateTap(false);

    m_ShowerState = ShowerPlacementActivity.eShowerActivityState.SHOWER_OFF;
  
    if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("ShowerFaucetSFX", this.gameObject))
    {
      AudioManager.Instance.StopLooping3DSFX("ShowerFaucetSFX", this.gameObject);
    }
  }

  private void RotateTap(bool turnOn)
  {
    // The x and y of the current world rotation are kept; only z is set, to 0 when off or to 50
    // and 330 when on.
    Vector3 leftFaucetAngle = m_LeftFaucet.rotation.eulerAngles;
    Vector3 rightFaucetAngle = m_RightFaucet.rotation.eulerAngles;

    leftFaucetAngle.z = 0f;
    rightFaucetAngle.z = 0f;

    if (turnOn)
    {
      leftFaucetAngle.z = LEFT_FAUCET_ANGLE;
      rightFaucetAngle.z = RIGHT_FAUCET_ANGLE;
    }

    StopCleanTweeners();
    // With RotateMode.Fast the right handle takes the shortest path, so going from 0 to 330 turns
    // it 30 degrees backwards instead of 330 forwards.
    m_LeftFaucetTweener = m_LeftFaucet.DORotate(leftFaucetAngle, 1f, RotateMode.Fast);
    m_RightFaucetTweener = m_RightFaucet.DORotate(rightFaucetAngle, 1f, RotateMode.Fast);
  }

  private void OnShowerTapped()
  {
    switch (m_ShowerState)
    {
      case ShowerPlacementActivity.eShowerActivityState.SHOWER_ON:
        StopShower();
        break;
      case ShowerPlacementActivity.eShowerActivityState.SHOWER_OFF:
        StartShower();
        break;
    }

    // Raised after the switch, so listeners get the new state: a tap while off sends SHOWER_ON.
    m_ShowerTapped.SafeInvoke(m_ShowerState);
  }

  private void StopCleanTweeners()
  {
    ZalviMex.Destroy(m_LeftFaucetTweener);
    ZalviMex.Destroy(m_RightFaucetTweener);
  }
}
