/*
 * Holds the arena's scene references, assigned in the Unity inspector, and exposes each through a
 * get-only property with no logic. The context and the processor states reach the carpet, walls,
 * dance-floor, speaker, spotlight and DJ components only through this object, so an unassigned
 * field surfaces as null at the caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class CDAObjectAccessor : MonoBehaviour
{
	[SerializeField]
	[Header("CDA Accessor - Common Components")]
	private CarpetDanceArenaActivationTapComponent m_ActivationTapComponent;

	[Header("CDA Accessor - Carpet Components")]
	[SerializeField]
	private TransformAnimationSequencingComponent m_CarpetTransformAnimationComponent;
	[SerializeField]
	private TransformAnimationSequencingComponent m_LeftShelfWallTransformAnimationComponent;
	[SerializeField]
	private TransformAnimationSequencingComponent m_RightShelfWallTransformAnimationComponent;
	[SerializeField]
    private SurfaceComponent m_CarpetSurfaceComponent;

	[Header("CDA Accessor - Dance Floor Components")]
	[SerializeField]
	private TransformAnimationSequencingComponent m_DanceFloorTransformAnimationComponent;
	[SerializeField]
	private TransformAnimationSequencingComponent m_LeftSpeakerTransformAnimationComponent;
	[SerializeField]
	private TransformAnimationSequencingComponent m_RightSpeakerTransformAniamtionComponent;
	[SerializeField]
	private DanceFloorController m_DanceFloorController;
	[SerializeField]
	private DanceFloorSpeakerController m_DanceFloorSpeakerController;
	[SerializeField]
	private TransformAnimationSequencingComponent m_SpotLightTransformAnimationComponent;
	[SerializeField]
	private DanceFloorSpotlightPathController m_DanceFloorSpotlightController;
	/// <summary>
	/// Starts as an empty list rather than null.
	/// </summary>
	[SerializeField]
	private List<SpotLightTapComponent> m_SpotlightTapComponents = new List<SpotLightTapComponent>();
	[SerializeField]
	private TransformAnimationSequencingComponent m_DJTableTransformAnimationComponent;
	[SerializeField]
	private DJPitchInteractiveComponent m_DJPitchComponent;
	/// <summary>
	/// RetrieveCharacters walks these anchors from last to first, calls OnCharacterRemoved on each
	/// one holding a character, and collects that character. Non-animals go to the list front and
	/// animals to the back.
	/// </summary>
	[SerializeField]
	private List<CharacterAnimationAnchorComponent> m_DanceFloorAnimationAnchorComponents =
		new List<CharacterAnimationAnchorComponent>();

	public CarpetDanceArenaActivationTapComponent ActivationTapComponent { get { return m_ActivationTapComponent; } }

	public TransformAnimationSequencingComponent CarpetTransformAnimationComponent { get { return m_CarpetTransformAnimationComponent; } }
	public TransformAnimationSequencingComponent LeftShelfWallTransformAnimationComponent {  get { return m_LeftShelfWallTransformAnimationComponent; } }
	public TransformAnimationSequencingComponent RightShelfWallTransformAnimationComponent { get { return m_RightShelfWallTransformAnimationComponent; } }
	public SurfaceComponent CarpetSurfaceComponent { get { return m_CarpetSurfaceComponent; } }

	public TransformAnimationSequencingComponent DanceFloorTransformAnimationComponent { get { return m_DanceFloorTransformAnimationComponent; } }
	public TransformAnimationSequencingComponent LeftSpeakerTransformAnimationComponent { get { return m_LeftSpeakerTransformAnimationComponent; } }
	public TransformAnimationSequencingComponent RightSpeakerTransformAnimationComponent { get { return m_RightSpeakerTransformAniamtionComponent; } }
	public DanceFloorController DanceFloorController { get { return m_DanceFloorController; } }
	public DanceFloorSpeakerController DanceFloorSpeakerController { get { return m_DanceFloorSpeakerController; } }
	public TransformAnimationSequencingComponent SpotlightTransformAnimationComponent { get { return m_SpotLightTransformAnimationComponent; } }
	public DanceFloorSpotlightPathController SpotlightPathController { get { return m_DanceFloorSpotlightController; } }
	public List<SpotLightTapComponent> SpotlightTapComponents { get { return m_SpotlightTapComponents; } }
	public List<CharacterAnimationAnchorComponent> DanceFloorAnimationAnchorComponents {  get { return m_DanceFloorAnimationAnchorComponents; } }
	public TransformAnimationSequencingComponent DJTableTransformAnimationComponent { get { return m_DJTableTransformAnimationComponent; } }
	public DJPitchInteractiveComponent DJPitchComponent { get { return m_DJPitchComponent; } }
}
