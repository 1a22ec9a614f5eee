/*
 * Shows a tips loading screen with a top container of three tip images and a bottom container with
 * a character and a speech bubble. Init places both containers at off-screen anchors and loads a
 * sprite atlas from Resources by the screen's ID. It swaps the three images from that atlas, sets
 * the character sprite and speech text keys, and shrinks the speech dot and bubble while making
 * the description transparent. The intro tweens on m_TransitionSequence move the containers in,
 * scale the dot and then the bubble, and fade the description in. The outro moves the containers
 * back out. Init has to run before the intro, because the intro animates from the state Init
 * leaves.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

public class TipsAndTricksLoadingScreen : InfoLoadingScreen
{
    /// <summary>
    /// Length of each speech-bubble step in the intro: the dot scale, the bubble scale and the
    /// description fade.
    /// </summary>
    protected const float SPEECH_BUBBLE_SCALE_DURATION = 0.25f;

    /// <summary>
    /// Start scale for the speech dot and bubble, set in Init; the intro scales both from here up
    /// to 1.
    /// </summary>
    protected static readonly Vector3 SPEECH_BUBBLE_NEAR_ZERO_SCALE = new Vector3(0.01f, 0.01f, 0.01f);

	//If we add another Tips and Tricks we just add a new atlas 
	protected static readonly Dictionary<InfoLoadingScreenData.eInfoLoadingScreenDataID, string> s_TipToAtlasDataPathDictionary = new Dictionary<InfoLoadingScreenData.eInfoLoadingScreenDataID, string>
		{
			{ InfoLoadingScreenData.eInfoLoadingScreenDataID.TIPS_AND_TRICKS_CLEANING, "SpriteAtlases/LoadingScreen/TipsAndTricks/TipsAndTricksLoadingScreenAtlas_5/TipsAndTricksLoadingScreenAtlas_5Data" },
			{ InfoLoadingScreenData.eInfoLoadingScreenDataID.TIPS_AND_TRICKS_CAKE_DECORATION, "SpriteAtlases/LoadingScreen/TipsAndTricks/TipsAndTricksLoadingScreenAtlas_6/TipsAndTricksLoadingScreenAtlas_6Data" },
			{ InfoLoadingScreenData.eInfoLoadingScreenDataID.TIPS_AND_TRICKS_BATH_FOAM, "SpriteAtlases/LoadingScreen/TipsAndTricks/TipsAndTricksLoadingScreenAtlas_7/TipsAndTricksLoadingScreenAtlas_7Data" },
			{ InfoLoadingScreenData.eInfoLoadingScreenDataID.TIPS_AND_TRICKS_WRAP_GIFTS, "SpriteAtlases/LoadingScreen/TipsAndTricks/TipsAndTricksLoadingScreenAtlas_3/TipsAndTricksLoadingScreenAtlas_3Data" },
			{ InfoLoadingScreenData.eInfoLoadingScreenDataID.TIPS_AND_TRICKS_PAINT_WRAP, "SpriteAtlases/LoadingScreen/TipsAndTricks/TipsAndTricksLoadingScreenAtlas_4/TipsAndTricksLoadingScreenAtlas_4Data" },
			{ InfoLoadingScreenData.eInfoLoadingScreenDataID.TIPS_AND_TRICKS_PUPPY_BALL, "SpriteAtlases/LoadingScreen/TipsAndTricks/TipsAndTricksLoadingScreenAtlas_2/TipsAndTricksLoadingScreenAtlas_2Data" },
			{ InfoLoadingScreenData.eInfoLoadingScreenDataID.TIPS_AND_TRICKS_TOWEL_DRY, "SpriteAtlases/LoadingScreen/TipsAndTricks/TipsAndTricksLoadingScreenAtlas_1/TipsAndTricksLoadingScreenAtlas_1Data" },
			{ InfoLoadingScreenData.eInfoLoadingScreenDataID.TIPS_AND_TRICKS_FLOWER_BOUQUET, "SpriteAtlases/LoadingScreen/TipsAndTricks/TipsAndTricksLoadingScreenAtlas_8/TipsAndTricksLoadingScreenAtlas_8Data" },
		};

    /// <summary>
    /// Out-of-screen anchors are where Init places the containers and where the outro sends them.
    /// Destination anchors are where the intro moves them.
    /// </summary>
    [Header("Default Transition Anchors")]
    [SerializeField] protected Transform m_TopOutOfScreenAnchor;
    [SerializeField] protected Transform m_BottomOutOfScreenAnchor;
    [SerializeField] protected Transform m_TopDestinationAnchor;
    [SerializeField] protected Transform m_BottomDestinationAnchor;

    [Header("Top Container")]
    [SerializeField] protected Transform m_TopContainer;
    [SerializeField] protected AlriLix m_ImageOneSprite;
    [SerializeField] protected AlriLix m_ImageTwoSprite;
    [SerializeField] protected AlriLix m_ImageThreeSprite;

    [Header("Bottom Container")]
    [SerializeField] protected Transform m_BottomContainer;
    [SerializeField] protected AlriLix m_CharacterSprite;

    [SerializeField] protected AlriLix m_SpeechBubbleSprite;
    [SerializeField] protected AlriLix m_SpeechDotSprite;
    [SerializeField] protected LocalizedText m_SpeechBubbleLocalizedText;
    [SerializeField] protected LocalizedText m_SpeechBubbleLocalizedTextShadow;

    /// <summary>
    /// Replace images with scene images.
    /// Replace sprite keys in components with current scene sprites.
    /// </summary>
    public override void Init(InfoLoadingScreenData data)
    {
        base.Init(data);

        //Position containers off screen
        m_TopContainer.position = m_TopOutOfScreenAnchor.position;
        m_BottomContainer.position = m_BottomOutOfScreenAnchor.position;

        //Set correct sprite atlas and sprites
        var atlasData = this.GetAlriLixAtlasData();

        // A null atlas means the ID has no path in the dictionary or no asset is found at the
        // path. In that case the swap is skipped and the three images keep their current sprites,
        // but the character sprite and speech text are still set.
        if (atlasData != null)
        {
            m_ImageOneSprite.SwitchCollectionAndSprite(atlasData, m_Data.TipsImageOneSpriteName);
            m_ImageTwoSprite.SwitchCollectionAndSprite(atlasData, m_Data.TipsImageTwoSpriteName);
            m_ImageThreeSprite.SwitchCollectionAndSprite(atlasData, m_Data.TipsImageThreeSpriteName);
        }

        m_CharacterSprite.CurrentSprite = m_Data.CharacterSpriteName;

        //Speech bubble
        m_SpeechBubbleLocalizedText.SetKey(m_Data.SpeechBubbleLocalizedKey);
        m_SpeechBubbleLocalizedTextShadow.SetKey(m_Data.SpeechBubbleLocalizedKey);

        // The dot, bubble and description start nearly invisible, which is the state the intro
        // tweens animate from.
        m_SpeechDotSprite.transform.localScale = SPEECH_BUBBLE_NEAR_ZERO_SCALE;
        m_SpeechBubbleSprite.transform.localScale = SPEECH_BUBBLE_NEAR_ZERO_SCALE;

        //Set to 0 initially
        Color color = m_DescriptionTextMesh.color;
        color.a = 0;
        m_DescriptionTextMesh.color = color;

        color = m_DescriptionTextShadowMesh.color;
        color.a = 0;
        m_DescriptionTextShadowMesh.color = color;
    }

    /// <summary>
    /// Followed our Tips Loading screens storyboard:
    /// - First we bring in the containers
    /// - Then we scale our speech bubble dot and speech bubble
    /// - Then we bring in the description in a nice fade in
    /// </summary>
    protected override void DoDefaultTransitionIntro()
    {
        base.DoDefaultTransitionIntro();

        // Both containers move together over 0.5s with OutBack, which overshoots the destination
        // slightly before settling.
        m_TransitionSequence.Join(m_TopContainer.DOMove(m_TopDestinationAnchor.position, 0.5f).SetEase(Ease.OutBack));
        m_TransitionSequence.Join(m_BottomContainer.DOMove(m_BottomDestinationAnchor.position, 0.5f).SetEase(Ease.OutBack));

        // Append starts each scale after everything already in the sequence. If only the two 0.5s
        // moves come before, the dot scales over 0.5 to 0.75s and the bubble over 0.75 to 1.0s.
        m_TransitionSequence.Append(m_SpeechDotSprite.transform.DOScale(1.0f, SPEECH_BUBBLE_SCALE_DURATION).SetEase(Ease.OutBack));
        m_TransitionSequence.Append(m_SpeechBubbleSprite.transform.DOScale(1.0f, SPEECH_BUBBLE_SCALE_DURATION).SetEase(Ease.OutBack));

        // Join starts these fades with the last appended tween, so the description fades in
        // alongside the bubble scale over the same 0.25s.
        m_TransitionSequence.Join(DOTween.ToAlpha(() => m_DescriptionTextMesh.color, x => m_DescriptionTextMesh.color = x, 1.0f, SPEECH_BUBBLE_SCALE_DURATION));
        m_TransitionSequence.Join(DOTween.ToAlpha(() => m_DescriptionTextShadowMesh.color, x => m_DescriptionTextShadowMesh.color = x, 1.0f, SPEECH_BUBBLE_SCALE_DURATION));
    }

    protected override void DoDefaultTransitionOutro()
    {
        // This outro only moves the containers back to the off-screen anchors, using InBack so
        // they pull back slightly before leaving. It adds no tweens for the speech scales or the
        // description alpha.
        base.DoDefaultTransitionOutro();

        m_TransitionSequence.Join(m_TopContainer.DOMove(m_TopOutOfScreenAnchor.position, 0.5f).SetEase(Ease.InBack));
        m_TransitionSequence.Join(m_BottomContainer.DOMove(m_BottomOutOfScreenAnchor.position, 0.5f).SetEase(Ease.InBack));
    }

    /// <summary>
    /// Looks up the Resources path for the current screen's ID and loads the atlas data from it. It
    /// returns null when the ID has no entry, and Resources.Load also gives null when no asset of
    /// that type is at the path.
    /// </summary>
    protected AlriLixAtlasData GetAlriLixAtlasData()
    {
        string path;
        if (s_TipToAtlasDataPathDictionary.TryGetValue(m_Data.InfoLoadingScreenDataID, out path))
        {
            var collectionData = Resources.Load<AlriLixAtlasData>(path);

            return collectionData;
        }

        return null;
    }
}
