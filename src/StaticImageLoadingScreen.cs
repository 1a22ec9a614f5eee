using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

/// <summary>
/// Just a static image. Anything that falls into thish bucket that has a lot of logic to it
/// should not be under StaticImageLoadingScreen.
/// All additional visuals to each picture should be under LoadingScreenExtra
/// </summary>
public class StaticImageLoadingScreen : InfoLoadingScreen
{
	/// <summary>
	/// No entry in the extra-prefab dictionary uses this path, so screens loaded through it get no
	/// extra visual.
	/// </summary>
	private const string COOKBOOK_EXTRA_PREFAB_PATH = "Prefabs/LoadingScreen/UpcomingFeaturesLoadingScreen_Cookbook";
	private const string SUBSCRIPTION_EXTRA_PREFAB_PATH = "Prefabs/LoadingScreen/UpsellLoadingScreen_Subscription";

	/// <summary>
	/// Only IDs listed here get an extra visual. Any other ID shows the static image and
	/// description alone.
	/// </summary>
	private static readonly Dictionary<InfoLoadingScreenData.eInfoLoadingScreenDataID, string> s_LoadingScreenExtraPrefabPathDictionary = new Dictionary<InfoLoadingScreenData.eInfoLoadingScreenDataID, string>
		{
			{ InfoLoadingScreenData.eInfoLoadingScreenDataID.UPSELL_SUBSCRIPTION, SUBSCRIPTION_EXTRA_PREFAB_PATH },
		};

	/// <summary>
	/// Stays null when the ID has no entry or the prefab fails to load. The intro and outro check
	/// it before touching extras.
	/// </summary>
	protected InfoLoadingScreenExtra m_ExtraVisual;

	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_ExtraVisual = null;
	}

	public override void Init(InfoLoadingScreenData data)
	{
		base.Init(data);

		//Start everything transparent so that we can do a nice fade when we enter the scene
		Color color = m_DescriptionTextMesh.color;
		color.a = 0;
		m_DescriptionTextMesh.color = color;

		color = m_DescriptionTextShadowMesh.color;
		color.a = 0;
		m_DescriptionTextShadowMesh.color = color;

		string prefabPath;
		// The dictionary lookup runs after base.Init, since m_Data is read here and is set there.
		if (s_LoadingScreenExtraPrefabPathDictionary.TryGetValue(m_Data.InfoLoadingScreenDataID, out prefabPath))
		{
			var extraPrefab = Resources.Load<InfoLoadingScreenExtra>(prefabPath);

			// A missing resource at the path is skipped without error, so the screen still shows
			// without extras.
			if (extraPrefab != null)
			{
				m_ExtraVisual = Instantiate(extraPrefab, this.transform);
				// Init runs before the loops below, which read AlriLixs and ExtraTexts from
				// the extra.
				m_ExtraVisual.Init();

				for (var i = 0; i < m_ExtraVisual.AlriLixs.Count; ++i)
				{
					var alriLix = m_ExtraVisual.AlriLixs[i];
					// Extras start invisible as well, so the intro fades them in together with the
					// description.
					alriLix.Alpha = 0.0f;
				}

				for (var i = 0; i < m_ExtraVisual.ExtraTexts.Count; ++i)
				{
					var extraText = m_ExtraVisual.ExtraTexts[i];

					color = extraText.m_TextMesh.color;
					color.a = 0;
					extraText.m_TextMesh.color = color;

					color = extraText.m_TextMeshShadow.color;
					color.a = 0;
					extraText.m_TextMeshShadow.color = color;
				}
			}
		}
	}

	/// <summary>
	/// Fade in static elements for static image Loading screens.
	/// </summary>
	protected override void DoDefaultTransitionIntro()
	{
		// The base call runs first, so the tweens joined below start alongside whatever the base
		// has already put in m_TransitionSequence.
		base.DoDefaultTransitionIntro();

		//Fade in text
		m_TransitionSequence.Join(DOTween.ToAlpha(() => m_DescriptionTextMesh.color, x => m_DescriptionTextMesh.color = x, 1.0f, 0.5f));
		m_TransitionSequence.Join(DOTween.ToAlpha(() => m_DescriptionTextShadowMesh.color, x => m_DescriptionTextShadowMesh.color = x, 1.0f, 0.5f));

		if (m_ExtraVisual != null)
		{
			for (var i = 0; i < m_ExtraVisual.AlriLixs.Count; ++i)
			{
				var alriLix = m_ExtraVisual.AlriLixs[i];

				m_TransitionSequence.Join(DOTween.To(() => alriLix.Alpha, a => alriLix.Alpha = a, 1.0f, 0.5f));
				// The description fade is joined once more for every alrilix. With 3 sprites
				// the description has 4 joined tweens, all to alpha 1 over 0.5s.
				m_TransitionSequence.Join(DOTween.ToAlpha(() => m_DescriptionTextMesh.color, x => m_DescriptionTextMesh.color = x, 1.0f, 0.5f));
				m_TransitionSequence.Join(DOTween.ToAlpha(() => m_DescriptionTextShadowMesh.color, x => m_DescriptionTextShadowMesh.color = x, 1.0f, 0.5f));
			}

			for (var i = 0; i < m_ExtraVisual.ExtraTexts.Count; ++i)
			{
				var extraText = m_ExtraVisual.ExtraTexts[i];

				m_TransitionSequence.Join(DOTween.ToAlpha(() => extraText.m_TextMesh.color, x => extraText.m_TextMesh.color = x, 1.0f, 0.5f));
				m_TransitionSequence.Join(DOTween.ToAlpha(() => extraText.m_TextMeshShadow.color, x => extraText.m_TextMeshShadow.color = x, 1.0f, 0.5f));
			}
		}
	}

	/// <summary>
	/// Fade out static elements for static image Loading screens.
	/// </summary>
	protected override void DoDefaultTransitionOutro()
	{
		// Every fade here is joined, so the outro lasts 0.5s unless the base sequence runs longer.
		base.DoDefaultTransitionOutro();

		//Fade out text
		m_TransitionSequence.Join(DOTween.ToAlpha(() => m_DescriptionTextMesh.color, x => m_DescriptionTextMesh.color = x, 0.0f, 0.5f));
		m_TransitionSequence.Join(DOTween.ToAlpha(() => m_DescriptionTextShadowMesh.color, x => m_DescriptionTextShadowMesh.color = x, 0.0f, 0.5f));

		if (m_ExtraVisual != null)
		{
			for (var i = 0; i < m_ExtraVisual.AlriLixs.Count; ++i)
			{
				var alriLix = m_ExtraVisual.AlriLixs[i];

				m_TransitionSequence.Join(DOTween.To(() => alriLix.Alpha, a => alriLix.Alpha = a, 0.0f, 0.5f));
			}

			for (var i = 0; i < m_ExtraVisual.ExtraTexts.Count; ++i)
			{
				var extraText = m_ExtraVisual.ExtraTexts[i];

				m_TransitionSequence.Join(DOTween.ToAlpha(() => extraText.m_TextMesh.color, x => extraText.m_TextMesh.color = x, 0.0f, 0.5f));
				m_TransitionSequence.Join(DOTween.ToAlpha(() => extraText.m_TextMeshShadow.color, x => extraText.m_TextMeshShadow.color = x, 0.0f, 0.5f));
			}
		}
	}
}
