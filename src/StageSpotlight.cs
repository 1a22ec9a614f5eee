/*
 * Moves a spotlight's ground light along a Bezier path at a 0 to 1 ratio, turns two anchors to
 * face it, spins the ground icon and colours the light. Colours change through two timers: the
 * delay timer draws the next colour index from a bag, then the duration timer blends from the
 * previous to the next colour, pushing each step to the meshes, the icon and
 * m_OnColorChangeAction. Init, called on Start when m_InitOnStart is set, clones the meshes, sets
 * the first colour, wires the timers and activates or deactivates the light; TryCleanUp on destroy
 * undoes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageSpotlight : MonoBehaviour
{
	/// <summary>
	/// Fallback palette when m_Colors is empty, all at half alpha: cyan with blue scaled by 0.3
	/// gives (0, 1, 0.3, 0.5), and magenta halved gives (0.5, 0, 0.5, 0.5).
	/// </summary>
	private static readonly List<Color> DEFAULT_LIGHT_COLORS = new List<Color>()
	{
		new Color(Color.cyan.r,			Color.cyan.g,		Color.cyan.b * 0.3f,		0.5f),
		new Color(Color.magenta.r * 0.5f, Color.magenta.g * 0.5f, Color.magenta.b * 0.5f, 0.5f),
		new Color(Color.yellow.r,	Color.yellow.g,		Color.yellow.b,				0.5f),
		new Color(Color.green.r,	Color.green.g,		Color.green.b,				0.5f),
		new Color(Color.red.r,		Color.red.g,		Color.red.b,				0.5f)
	};

	/// <summary>
	/// Chosen by colour index modulo the count of five, so index 7 gives index 2,
	/// SpotlightProjection_Music.
	/// </summary>
	private static readonly List<string> SPOTLIGHT_ICON_SPRITE_NAMES = new List<string>()
	{
		"SpotlightProjection_Flower",
		"SpotlightProjection_Heart",
		"SpotlightProjection_Music",
		"SpotlightProjection_Star",
		"SpotlightProjection_Circle"
	};

	/// <summary>
	/// Degrees per second around the icon's local Z axis; at 60 frames per second that is about
	/// 1.52 degrees a frame.
	/// </summary>
	protected const float GROUND_ICON_ROTATION_SPEED = 91.3f;
	protected const float SPOTLIGHT_ICON_ALPHA = 1f;
	protected const float SPOTLIGHT_ICON_SATURATION = 10f;

	public System.Action<Color> m_OnColorChangeAction;
	public System.Action m_OnActivationAction;
	public System.Action m_OnDeactivationAction;

	// Spotlight - Parameters
	[Header("Spotlight - Parameters")]
	[SerializeField] protected bool m_InitOnStart = false;
	[SerializeField] protected bool m_ActivateAtStart = false;

	[Header("Spotlight - Components")]
	[SerializeField] protected BezierPath m_BezierPath = null;
	[SerializeField] protected Transform m_GroundLightContainer = null;
	[SerializeField] protected Transform m_SpotlightLookAtAnchor = null;
	[SerializeField] protected Transform m_SpotLightRotationAnchor = null;
	[SerializeField] protected AlriLix m_GroundIcon = null;

	[SerializeField] protected List<MeshFilter> m_ColorableMeshFilters = new List<MeshFilter>();

	[SerializeField] protected bool m_GroundIconFollowColorIndex = true;

	[Header("Colors")]
	[SerializeField] protected bool m_AutomaticallyChangeColor = true;
	[SerializeField] protected float m_DelayBetweenColorChange = 1.5f;

	[SerializeField] protected List<Color> m_Colors = new List<Color>();
	[SerializeField] protected int m_InitialIndex = 0;

	/// <summary>
	/// Position along m_BezierPath; it can be edited in the Inspector, and UpdateSpotLight sees
	/// changes by comparing it with m_RatioOnBezierPathOnLastFrame.
	/// </summary>
	[SerializeField, Range(0, 1)] protected float m_CurrentRatioOnBezierPath = 0f;
	protected float m_RatioOnBezierPathOnLastFrame = 0f;

	protected int m_CurrentIndex = 0;
	protected Color m_CurrentColor = default;

	protected Color m_NextColor = default;
	protected Color m_PreviousColor = default;

	protected ShuffleIntBag m_ShuffleIntBag = null;

	protected Timer m_ColorChangeDelayTimer = new Timer(1.5f);
	protected Timer m_ColorChangeDurationTimer = new Timer(0.5f);

	protected readonly Vector3 GROUND_ICON_ROTATION_AXIS = new Vector3(0, 0, 1);

	protected bool m_IsActivated = false;

	/// <summary>
	/// Set once Init has cloned the meshes, so TryCleanUp destroys only the clones and never the
	/// shared originals.
	/// </summary>
	private bool m_MeshesInstantiated = false;

	public float Ratio
	{
		get
		{
			return m_CurrentRatioOnBezierPath;
		}
		set
		{
			// Clamped, so 1.3 places the light at the path's end; applied at once rather than on
			// the next frame.
			m_CurrentRatioOnBezierPath = Mathf.Clamp01(value);
			UpdateSpotLight();
		}
	}

	public bool IsActivated
	{
		get { return m_IsActivated; }
	}

	private Color CurrentIconColor
	{
		get
		{
			// Alpha is forced to 1 even though the light colours are half transparent.
			var saturatedColor = m_CurrentColor.Saturate(SPOTLIGHT_ICON_SATURATION);
			saturatedColor.a = SPOTLIGHT_ICON_ALPHA;

			return saturatedColor;
		}
	}

	public Color CurrentColor
	{
		get { return m_CurrentColor; }
	}

	protected void OnDestroy()
	{
		TryCleanUp();
	}

	#region Life cycles

	// Initialisation is called in Start so you can construct references with the other components.
	protected void Start()
    {
		if (m_InitOnStart)
		{
			Init();
		}
	}

	#endregion

	#region Public methods

	// Update is called once per frame
	protected void Update()
    {
        // Without GameServices, both timers and the light's movement freeze.
        if (!GameServices.IsInstanceNull)
        {
            m_ColorChangeDelayTimer.Update();
            m_ColorChangeDurationTimer.Update();

            UpdateSpotLight();
        }
    }

	public void Init()
	{
		for (int i = 0; i < m_ColorableMeshFilters.Count; ++i)
		{
			if (m_ColorableMeshFilters[i] != null && m_ColorableMeshFilters[i].sharedMesh != null)
			{
				// Each light gets its own mesh copy, so colouring it does not touch other objects
				// using the same shared mesh.
				m_ColorableMeshFilters[i].sharedMesh = Object.Instantiate(m_ColorableMeshFilters[i].sharedMesh);
			}
		}
		m_MeshesInstantiated = true;

		if (m_Colors == null || m_Colors.Count == 0)
		{
			// Shares the static list rather than copying it.
			m_Colors = DEFAULT_LIGHT_COLORS;
		}

		// m_InitialIndex must be a valid index into m_Colors. Setting m_CurrentColor first means
		// the snap below has the same colour as previous and next.
		m_CurrentIndex = m_InitialIndex;
		m_CurrentColor = m_Colors[m_CurrentIndex];
		SetIndex(m_CurrentIndex, true);

		m_BezierPath.PreCalculatePoints();
		UpdateSpotLight();

		m_ColorChangeDurationTimer.IsHandlingPauseManager = true;
		m_ColorChangeDurationTimer.m_OnUpdate = OnColorChangeTimerUpdate;
		m_ColorChangeDurationTimer.m_OnDone = OnColorChangeTimerDone;

		m_ColorChangeDelayTimer.IsHandlingPauseManager = true;
		m_ColorChangeDelayTimer.m_OnDone = OnColorChangeDelayDone;

		if (m_ActivateAtStart)
		{
			ActivateLight();
		}
		else
		{
			DeactivateLight();
		}
	}

	/// <summary>
	/// With automatic colour change on, a new bag holding every colour index is built on each
	/// activation, and the first change waits m_DelayBetweenColorChange seconds. The forced
	/// UpdateSpotLight places the light even when the ratio has not changed.
	/// </summary>
	public void ActivateLight()
	{
		m_IsActivated = true;

		if(m_OnActivationAction != null)
		{
			m_OnActivationAction();
		}
		for (int i = 0; i < m_ColorableMeshFilters.Count; ++i)
		{
			m_ColorableMeshFilters[i].gameObject.SetActive(true);
		}

		m_GroundIcon.gameObject.SetActive(true);

		if (m_AutomaticallyChangeColor)
		{
			m_ShuffleIntBag = new ShuffleIntBag();

			for (int i = 0; i < m_Colors.Count; ++i)
			{
				m_ShuffleIntBag.Add(i);
			}

			m_ColorChangeDelayTimer.Start(m_DelayBetweenColorChange);
		}

		UpdateSpotLight(true);
	}

	public void DeactivateLight()
	{
		m_IsActivated = false;

		if (m_OnDeactivationAction != null)
		{
			m_OnDeactivationAction();
		}

		for (int i = 0; i < m_ColorableMeshFilters.Count; ++i)
		{
			m_ColorableMeshFilters[i].gameObject.SetActive(false);
		}

		m_GroundIcon.gameObject.SetActive(false);

		// Stopping both timers freezes the colour, part way through a blend if one was running.
		m_ColorChangeDelayTimer.Stop();
		m_ColorChangeDurationTimer.Stop();
	}

	public void GoToNextIndex(bool snap)
	{
		m_CurrentIndex++;

		// Wraps to the first colour: with five colours, index 4 goes to 0.
		if (m_CurrentIndex >= m_Colors.Count)
		{
			m_CurrentIndex = 0;
		}

		SetIndex(m_CurrentIndex, snap);
	}

	public void SetIndex(int index, bool snap)
	{
		m_CurrentIndex = index;

		ChangeColor(m_Colors[m_CurrentIndex], snap);
		UpdateGroundIcon();
	}

	/// <summary>
	/// Stops both timers so a running blend or pending automatic change cannot overwrite this one.
	/// The previous colour is whatever is shown now, possibly part way through a blend, so a
	/// non-snap change blends from there. A snap applies at once and does not restart the delay
	/// timer, so automatic changes stop until the light is activated again or a non-snap change
	/// completes.
	/// </summary>
	public void ChangeColor(Color color, bool snap)
	{
		m_ColorChangeDurationTimer.Stop();
		m_ColorChangeDelayTimer.Stop();

		m_PreviousColor = m_CurrentColor;
		m_NextColor = color;

		if (snap)
		{
			m_CurrentColor = m_NextColor;

			if (m_OnColorChangeAction != null)
			{
				m_OnColorChangeAction(m_CurrentColor);
			}

			for (int i = 0; i < m_ColorableMeshFilters.Count; ++i)
			{
				ApplicationServices.Instance.ColorationService.SetColor(m_ColorableMeshFilters[i], color);
			}

			m_GroundIcon.color = CurrentIconColor;
		}
		else
		{
			m_ColorChangeDurationTimer.Start();
		}
	}

	public void SetGoundIcon(string iconId)
	{
		m_GroundIcon.SwitchSprite(iconId);
	}

	public void ChangeBezierPath(BezierPath newBezierPath)
	{
		m_BezierPath = newBezierPath;
		m_BezierPath.PreCalculatePoints();
		Ratio = 0;
	}

	#endregion

	#region Protected And Private Methods

	protected void UpdateSpotLight(bool forceUpdateGroundIcon = false)
	{
		// The path lookup and aiming run only when the ratio moved or when forced; the icon spins
		// on every call.
		if (m_RatioOnBezierPathOnLastFrame != m_CurrentRatioOnBezierPath || forceUpdateGroundIcon)
		{
			m_RatioOnBezierPathOnLastFrame = m_CurrentRatioOnBezierPath;
			m_GroundLightContainer.position = m_BezierPath.GetPointOnPath(m_CurrentRatioOnBezierPath);
			LookAtPosition(m_GroundLightContainer.position);
		}

		m_GroundIcon.transform.Rotate(GROUND_ICON_ROTATION_AXIS, GROUND_ICON_ROTATION_SPEED * Time.deltaTime);
	}

	private void UpdateGroundIcon()
	{
		if (m_GroundIconFollowColorIndex)
		{
			int spriteIndex = m_CurrentIndex % SPOTLIGHT_ICON_SPRITE_NAMES.Count;
			SetGoundIcon(SPOTLIGHT_ICON_SPRITE_NAMES[spriteIndex]);
		}
	}

	protected void LookAtPosition(Vector3 position)
	{
		// The rotation anchor aims at the target at its own height, so it only turns horizontally;
		// the look-at anchor then tilts toward the ground light.
		var lookAtAnchor = new Vector3(position.x, m_SpotLightRotationAnchor.position.y, position.z);

		m_SpotLightRotationAnchor.LookAt(lookAtAnchor);
		m_SpotlightLookAtAnchor.LookAt(m_GroundLightContainer);
	}

	protected void OnColorChangeDelayDone()
	{
		// Starts a blend toward a colour drawn from the bag.
		ChangeColor(m_Colors[m_ShuffleIntBag.Next()], false);
	}

	protected void OnColorChangeTimerUpdate()
	{
		// Blends by the duration timer's ratio, taking the previous colour at 0 and the next at 1.
		m_CurrentColor = Color.Lerp(m_PreviousColor, m_NextColor, m_ColorChangeDurationTimer.Ratio);

		if (m_OnColorChangeAction != null)
		{
			m_OnColorChangeAction(m_CurrentColor);
		}

		if (!ApplicationServices.IsInstanceNull)
		{
			for (int i = 0; i < m_ColorableMeshFilters.Count; ++i)
			{
				ApplicationServices.Instance.ColorationService.SetColor(m_ColorableMeshFilters[i], m_CurrentColor);
			}

			m_GroundIcon.color = CurrentIconColor;
		}
	}

	protected void OnColorChangeTimerDone()
	{
		m_CurrentColor = m_NextColor;

		if (m_OnColorChangeAction != null)
		{
			m_OnColorChangeAction(m_CurrentColor);
		}

		for (int i = 0; i < m_ColorableMeshFilters.Count; ++i)
		{
			ApplicationServices.Instance.ColorationService.SetColor(m_ColorableMeshFilters[i], m_CurrentColor);
		}

		m_GroundIcon.color = CurrentIconColor;

		if (m_AutomaticallyChangeColor)
		{
			// With no delay the next blend starts right away, so the colour changes continuously.
			if (m_DelayBetweenColorChange == 0f)
			{
				ChangeColor(m_Colors[m_ShuffleIntBag.Next()], false);
			}
			else
			{
				m_ColorChangeDelayTimer.Start();
			}
		}
	}

	protected void TryCleanUp()
	{
		m_OnColorChangeAction = null;
		m_OnActivationAction = null;
		m_OnDeactivationAction = null;

		m_ColorChangeDelayTimer.Stop();
		m_ColorChangeDurationTimer.Stop();

		// Nulled at the end, so a second call skips mesh destruction.
		if (m_ColorableMeshFilters != null)
		{
			for (int i = 0; i < m_ColorableMeshFilters.Count; ++i)
			{
				if (m_MeshesInstantiated && m_ColorableMeshFilters[i] != null)
				{
					Destroy(m_ColorableMeshFilters[i].sharedMesh);
				}
			}

			m_ColorableMeshFilters.Clear();
			m_ColorableMeshFilters = null;
		}
	}

	#endregion
}
