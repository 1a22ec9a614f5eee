/*
 * Fades a steam layer on a drawable canvas in and out by tweening the material's "_Transparency"
 * float, and plays a looping drawing sound while the user drags across it. Initialize has to run
 * first: it gives the canvas its own copy of the material and copies brush settings from the
 * serialized color component. ApplySteam clears the drawing, fades to 1 over 5 seconds and shows
 * the interactable; RemoveStream fades to 0 and hides it. Drag movement starts the sound, and a
 * short timer, drag end or destruction stops it.
 */
using DG.Tweening;
using UnityEngine;

public class ShowerDoorCanvasComponent : CanvasComponent
{
  private const string TRANSPARENCY_PROPERTY = "_Transparency";
  private const float FULL_STEAM_VISIBILITY = 1.0f;
  private const float STEAM__APPY_LERP_DURATION = 5f;
  private const float STEAM_LERP_DURATION = 2f;
  private const float STOP_SFX_DELAY_DURATION = 0.5f;

  protected Tweener m_FadeOutTween;
  protected Tweener m_FadeInTween;

  private Material m_CanvasRendererMaterial;
  /// <summary>
  /// The callback is attached in Initialize, and Update must tick it, or the delayed stop never
  /// fires.
  /// </summary>
  private Timer m_StopSFXTimer = new Timer(STOP_SFX_DELAY_DURATION, false);

  [SerializeField]
  private BlackBoardCanvasComponent.TapComponentToColor m_TapComponentToColor;

  /// <summary>
  /// Compared on each drag move to tell a moving finger from a resting one.
  /// </summary>
  private Vector2 m_LastTouchPosition;

  protected override void Update()
  {
    base.Update();
    m_StopSFXTimer.Update();
  }

  protected override void OnDestroy()
  {
    base.OnDestroy();
    StopFadeTweens();
    StopSFX();

    // The callback is detached so the timer keeps no reference to this destroyed component's
    // method.
    m_StopSFXTimer.m_OnDone = null;
    m_StopSFXTimer.Stop();
  }

  [ContextMenu("Apply Steam")]
  public void ApplySteam()
  {
    if (!m_IsFeatureEnabled)
    {
      return;
    }

    // Clearing first means that steam which comes back hides a fresh surface instead of the old
    // drawing.
    m_Canvas.Clear();
    StopFadeTweens();
    m_FadeOutTween = m_Canvas.m_Renderer.sharedMaterial.DOFloat(FULL_STEAM_VISIBILITY, TRANSPARENCY_PROPERTY, STEAM__APPY_LERP_DURATION);
    InteractiveObject.GetInteractiveComponent<InteractableComponent>().gameObject.SetActive(true);
  }

  [ContextMenu("Remove Steam")]
  public void RemoveStream(float overrideDuration = -1f)
  {
    if (!m_IsFeatureEnabled)
    {
      return;
    }

    StopFadeTweens();
    // Any negative value picks the 2-second default; for example, -1 gives 2, and the caller's
    // immediate stop passes 0.
    overrideDuration = overrideDuration >= 0 ? overrideDuration : STEAM_LERP_DURATION;
    m_FadeInTween = m_Canvas.m_Renderer.sharedMaterial.DOFloat(0, TRANSPARENCY_PROPERTY, overrideDuration);
    InteractiveObject.GetInteractiveComponent<InteractableComponent>().gameObject.SetActive(false);
  }

  public override void Initialize(InteractiveObject interactiveObject)
  {
    base.Initialize(interactiveObject);

    if (!m_IsFeatureEnabled)
    {
      return;
    }

    if (m_CanvasRendererMaterial == null)
    {
      // DOFloat tweens sharedMaterial, so without this copy every renderer that shares the asset
      // would fade too; the null check makes a repeated Initialize reuse the copy.
      m_CanvasRendererMaterial = new Material(m_Canvas.m_Renderer.sharedMaterial);
      m_Canvas.m_Renderer.sharedMaterial = m_CanvasRendererMaterial;
    }

    if (m_TapComponentToColor != null)
    {
      m_Canvas.BrushColor = m_TapComponentToColor.GetColor();
      m_Canvas.BrushScale = m_TapComponentToColor.BrushSize;
      m_Canvas.BrushTexture = m_TapComponentToColor.BrushTexture;
      m_Canvas.SwitchBrushMode(m_TapComponentToColor.BrushMode);
    }

    m_StopSFXTimer.m_OnDone = StopSFX;
    m_StopSFXTimer.IsHandlingPauseManager = true;
  }

  public override void OnDragMoved()
  {
    base.OnDragMoved();

    InteractableComponent interactableComponent = m_InteractiveObject.GetInteractiveComponent<InteractableComponent>();

    TouchEvent touchEvent = interactableComponent.CurrentTouchEvent;

    // The finger moved and no loop is playing: the loop starts and any pending delayed stop is
    // cancelled.
    if (m_LastTouchPosition != touchEvent.position && !AudioManager.IsInstanceNull && !AudioManager.Instance.IsLooping3DSFXPlaying("ShowerDrawingSFX", this.gameObject))
    {
      AudioManager.Instance.Play3DLoopingSFXUnderTransform(this.gameObject, AudioManager.eSfxType.SFX, transform
                       , "TORROFEN_Bath_ShowerDraw_START"
                       , "TORROFEN_Bath_ShowerDraw_LOOP"
                       , "TORROFEN_Bath_ShowerDraw_END"
                       , "ShowerDrawingSFX"
                       , null);


      m_StopSFXTimer.Stop();
    }
    else if (m_LastTouchPosition == touchEvent.position && AudioManager.Instance.IsLooping3DSFXPlaying("ShowerDrawingSFX", this.gameObject) && !m_StopSFXTimer.IsStarted)
    {
      m_StopSFXTimer.Start();
    }
    // Saved after both checks so the next call compares against this frame's touch.
    m_LastTouchPosition = touchEvent.position;
  }

  public override void OnDragEnd()
  {
    base.OnDragEnd();
    StopSFX();
  }

  private void StopFadeTweens()
  {
    ZalviMex.Destroy(m_FadeInTween);
    ZalviMex.Destroy(m_FadeOutTween);
  }

  private void StopSFX()
  {
    if (!AudioManager.IsInstanceNull && AudioManager.Instance.IsLooping3DSFXPlaying("ShowerDrawingSFX", this.gameObject))
    {
      AudioManager.Instance.StopLooping3DSFX("ShowerDrawingSFX", this.gameObject);
    }
  }
}
