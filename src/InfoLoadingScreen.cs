/*
 * Shows a loading screen with a background and a localized description, fading both in and out
 * with DOTween. Init must run first: it builds per-instance copies of both materials, picks the
 * background texture and starts the background fully transparent. StartTransitionIntro and
 * StartTransitonOutro each replace the current sequence through RefreshSequence, add parallel
 * fades on both materials, then call the per-transition hooks that subclasses fill in. OnDestroy
 * destroys the material copies and kills any running sequence.
 */
using System;
using TelraTia.Extensions;
using DG.Tweening;
using UnityEngine;
public class InfoLoadingScreen : MonoBehaviour
{

    protected const float BACKGROUND_FADE_DURATION = 0.5f;

    /// <summary>
    /// Screens whose ratio is at least this value first try a texture with the IPHONE_X_NAME
    /// suffix.
    /// </summary>
    private const float IPHONE_X_SCREEN_SIZE = 2.1f;
    private const string IPHONE_X_NAME = "iPhoneX";

    [SerializeField]
    protected Renderer m_BackgroundRenderer;

    [SerializeField]
    protected Renderer m_DescriptionTextBackgroundRenderer;
    [SerializeField]
    protected LocalizedText m_DescriptionLocalizedText;
    [SerializeField]
    protected LocalizedText m_DescriptionLocalizedTextShadow;

    [SerializeField]
    protected TextMesh m_DescriptionTextMesh;
    [SerializeField]
    protected TextMesh m_DescriptionTextShadowMesh;

    /// <summary>
    /// Runtime copies created in Init, so fading never changes the shared materials; they are
    /// destroyed in OnDestroy.
    /// </summary>
    protected Material m_BackgroundMaterial;
    protected Material m_DescriptionTextBackgroundMaterial;

    protected Sequence m_TransitionSequence = null;

    protected InfoLoadingScreenData m_Data;

    #region UnityCalls
    protected virtual void OnDestroy()
    {
        if (m_BackgroundMaterial != null)
        {
            Destroy(m_BackgroundMaterial);
        }

        if (m_DescriptionTextBackgroundMaterial != null)
        {
            Destroy(m_DescriptionTextBackgroundMaterial);
        }

        KillSequence();
    }

    #endregion

	public virtual void Init(InfoLoadingScreenData data)
    {
        m_Data = data;

        // Copies the shared material so alpha and texture changes stay on this screen only.
        m_BackgroundMaterial = new Material(m_BackgroundRenderer.sharedMaterial);

        //Try see if we need a new texture for iPhoneX. Do General iPhoneX size check and then If null check,this is error prone in the future if there are other devices that is also screenSize 2.1.
        Texture backgroundTexture = null;
        if (HardwareManager.Instance.ScreenRatio >= IPHONE_X_SCREEN_SIZE)
        {
            backgroundTexture = GetiPhoneXBackgroundTexture(m_Data.BackgroundTextureName);
        }

        // Falls back to the base texture when the suffixed one is missing or the screen is
        // narrower; if neither loads, the material keeps its original texture.
        if (backgroundTexture == null)
        {
            backgroundTexture = Resources.Load<Texture>(m_Data.BackgroundTextureName);
        }

        if (backgroundTexture != null)
        {
            m_BackgroundMaterial.SetTexture("_MainTex", backgroundTexture);
        }

        m_BackgroundRenderer.material = m_BackgroundMaterial;

        Color targetColor = m_BackgroundMaterial.color;
        // Starts fully transparent so the intro fade goes from alpha 0 to 1.
        targetColor.a = 0;
        m_BackgroundMaterial.color = targetColor;

        m_DescriptionTextBackgroundMaterial = new Material(m_DescriptionTextBackgroundRenderer.sharedMaterial);
        m_DescriptionTextBackgroundMaterial.SetColor("_Color", m_Data.DescriptionBackgroundColor);
        m_DescriptionTextBackgroundRenderer.material = m_DescriptionTextBackgroundMaterial;

        m_DescriptionLocalizedText.SetKey(m_Data.DescriptionTextLocalizedKey);
        // The shadow text uses the same key so both lines always show the same string.
        m_DescriptionLocalizedTextShadow.SetKey(m_Data.DescriptionTextLocalizedKey);
    }

	public virtual void StartTransitionIntro(Action onCompleteAction)
	{
        RefreshSequence(onCompleteAction);

		// Joined tweens run at the same time, so both materials fade over the same 0.5 seconds.
		m_TransitionSequence.Join(m_BackgroundMaterial.DOFade(1, BACKGROUND_FADE_DURATION));
        m_TransitionSequence.Join(m_DescriptionTextBackgroundMaterial.DOFade(1, BACKGROUND_FADE_DURATION));

		DoIntroTransition(m_Data.InfoLoadingScreenTransition);
	}

	public virtual void StartTransitonOutro(Action onCompleteAction)
    {
        RefreshSequence(onCompleteAction);

		// Fades both materials back to alpha 0, the reverse of the intro.
		m_TransitionSequence.Join(m_BackgroundMaterial.DOFade(0, BACKGROUND_FADE_DURATION));
        m_TransitionSequence.Join(m_DescriptionTextBackgroundMaterial.DOFade(0, BACKGROUND_FADE_DURATION));

		DoOutroTransition(m_Data.InfoLoadingScreenTransition);
    }

    protected virtual void KillSequence()
    {
        if (m_TransitionSequence != null)
        {
            m_TransitionSequence.Kill();
            m_TransitionSequence = null;
        }
    }

    /// <summary>
    /// Kills any running sequence first, so a new transition replaces an unfinished one instead of
    /// both tweening the same materials. onCompleteAction must be non-null, since it is invoked
    /// without a check.
    /// </summary>
    protected virtual void RefreshSequence(Action onCompleteAction)
    {
        KillSequence();
        m_TransitionSequence = DOTween.Sequence();
		m_TransitionSequence.OnComplete(() =>
		{
			onCompleteAction.Invoke();
        });
    }

	protected virtual void DoIntroTransition(InfoLoadingScreenData.eInfoLoadingScreenTransition transition)
    {
		// Only DEFAULT calls a hook; NONE still gets the material fades but no extra steps.
		switch (transition)
		{
			case InfoLoadingScreenData.eInfoLoadingScreenTransition.DEFAULT:
				DoDefaultTransitionIntro();
				break;
        }
    }

    protected virtual void DoOutroTransition(InfoLoadingScreenData.eInfoLoadingScreenTransition transition)
    {
        switch (transition)
        {
			case InfoLoadingScreenData.eInfoLoadingScreenTransition.DEFAULT:
				DoDefaultTransitionOutro();
                break;
        }
    }

	//Default Intro Override to your desire
	protected virtual void DoDefaultTransitionIntro()
    {
    }
	//Default Outro Override to your desire
	protected virtual void DoDefaultTransitionOutro()
    {  
    }

    private Texture GetiPhoneXBackgroundTexture(string backgroundTextureName)
    {
		// Example: "Textures/LoadingScreenTextures/Tip" becomes
		// "Textures/LoadingScreenTextures/Tip_" followed by the IPHONE_X_NAME value.
		var texturePath = string.Format("{0}_{1}", backgroundTextureName, IPHONE_X_NAME);
		Texture backgroundTexture = Resources.Load<Texture>(texturePath);

        return backgroundTexture;
    }

}
