/*
 * Tints a set of sphere renderers and shifts a cylinder's texture offset to match the gender
 * restriction of the room named by Room_ID, while spinning the cylinder endlessly. Initialize
 * gives each renderer its own material copy, subscribes to the room's OnRestrictedGenderChange and
 * applies the current restriction at once. UpdateVisuals tweens over one second to the sphere
 * colour and UV offset from one of three VisualData sets. StartPreDestruction and OnDestroy run
 * the same teardown: destroy the copied materials, unsubscribe and kill tweens.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GenderRestrictedVisualComponent : BaseInteractiveComponent
{
	/// <summary>
	/// Inspector-set target values for one restriction state: the cylinder UV offset and the sphere
	/// tint colour.
	/// </summary>
	[Serializable]
	private class VisualData
	{
		[SerializeField]
		protected Vector2 m_UvOffset;

		[SerializeField]
		protected Color m_SphereColor;

		public Vector2 UvOffset
		{
			get
			{
				return m_UvOffset;
			}
		}

		public Color SphereColor
		{
			get
			{
				return m_SphereColor;
			}
		}
	}

	private const int SHORTEST_DURATION = 1;

	private const int LONGEST_DURATION = 15;

	private const string COLOR_PROPERTY_NAME = "_TintColor";

	private const float VISUAL_TWEEN_DURATION = 1f;

	private static readonly Vector3 ROTATION_AMOUNT = new Vector3(0f, 360f, 0f);

	[SerializeField]
	private string Room_ID;

	[SerializeField]
	private Renderer m_CylinderRenderer;

	[SerializeField]
	private VisualData m_DefaultVisualData;

	[SerializeField]
	private VisualData m_MaleVisualData;

	[SerializeField]
	private VisualData m_FemaleVisualData;

	/// <summary>
	/// Seconds per full 360-degree turn of the cylinder; the inspector limits it to 1–15.
	/// </summary>
	[SerializeField]
	[Range(1f, 15f)]
	private float m_RotationDuration;

	[SerializeField]
	private List<Renderer> m_SphereRenderers = new List<Renderer>();

	/// <summary>
	/// Material copies owned by this component and destroyed in teardown; the renderers point at
	/// them instead of their original shared materials.
	/// </summary>
	private Material m_CachedCylinderMaterial;

	private List<Material> m_CachedSphereMaterials = new List<Material>();

	private Tweener m_RotationTweener;

	private Tweener m_UVTweener;

	private Tweener m_ColorTweener;

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Repeating this teardown after StartPreDestruction finds the list empty and the cylinder
		// field null, so nothing is destroyed twice.
		for (int i = 0; i < m_CachedSphereMaterials.Count; i++)
		{
			if (m_CachedSphereMaterials[i] != null)
			{
				UnityEngine.Object.Destroy(m_CachedSphereMaterials[i]);
				m_CachedSphereMaterials[i] = null;
			}
		}
		m_CachedSphereMaterials.Clear();
		if (m_CachedCylinderMaterial != null)
		{
			UnityEngine.Object.Destroy(m_CachedCylinderMaterial);
			m_CachedCylinderMaterial = null;
		}
		if (!GameServices.IsInstanceNull)
		{
			Room room = GameServices.Instance.HouseService.GetRoomById(Room_ID);
			if (room != null)
			{
				room.OnRestrictedGenderChange -= UpdateVisuals;
			}
		}
		KillRotationTweener();
		KillVisualTweeners();
	}

	public override void Initialize(InteractiveObject interactiveObject)
	{
		base.Initialize(interactiveObject);
		for (int i = 0; i < m_SphereRenderers.Count; i++)
		{
			Renderer renderer = m_SphereRenderers[i];
			// Copying before assigning gives each renderer a private material, so colour tweens on
			// one sphere don't affect other objects using the original.
			Material material = new Material(renderer.sharedMaterial);
			m_CachedSphereMaterials.Add(material);
			renderer.sharedMaterial = material;
		}
		m_CachedCylinderMaterial = new Material(m_CylinderRenderer.sharedMaterial);
		m_CylinderRenderer.sharedMaterial = m_CachedCylinderMaterial;
		Room roomById = GameServices.Instance.HouseService.GetRoomById(Room_ID);
		if (roomById != null)
		{
			roomById.OnRestrictedGenderChange += UpdateVisuals;
			// Applies the current restriction immediately; later changes arrive through the event.
			UpdateVisuals(roomById.CurrentlyRestrictedGender);
		}
		KillRotationTweener();
		// LocalAxisAdd with incremental infinite loops adds 360 degrees around local Y each cycle,
		// so the cylinder keeps turning at constant speed.
		m_RotationTweener = m_CylinderRenderer.transform.DORotate(ROTATION_AMOUNT, m_RotationDuration, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Incremental).
			SetEase(Ease.Linear);
	}

	public override void StartPreDestruction(bool detachGameplayDependencies = false)
	{
		base.StartPreDestruction(detachGameplayDependencies);
		for (int i = 0; i < m_CachedSphereMaterials.Count; i++)
		{
			if (m_CachedSphereMaterials[i] != null)
			{
				UnityEngine.Object.Destroy(m_CachedSphereMaterials[i]);
				m_CachedSphereMaterials[i] = null;
			}
		}
		m_CachedSphereMaterials.Clear();
		if (m_CachedCylinderMaterial != null)
		{
			UnityEngine.Object.Destroy(m_CachedCylinderMaterial);
			m_CachedCylinderMaterial = null;
		}
		if (!GameServices.IsInstanceNull)
		{
			Room room = GameServices.Instance.HouseService.GetRoomById(Room_ID);
			if (room != null)
			{
				room.OnRestrictedGenderChange -= UpdateVisuals;
			}
		}
		KillRotationTweener();
		KillVisualTweeners();
	}

	private void UpdateVisuals(GameEnums.eGender restrictedGender)
	{
		// Stops running colour and UV tweens so a new restriction doesn't fight an older
		// transition.
		KillVisualTweeners();
		switch (restrictedGender)
		{
		case GameEnums.eGender.MALE:
			for (int j = 0; j < m_SphereRenderers.Count; j++)
			{
				m_ColorTweener = m_SphereRenderers[j].sharedMaterial.DOColor(m_FemaleVisualData.SphereColor, "_TintColor", 1f).SetEase(Ease.OutCubic);
			}
			// DOOffset animates the material's main texture offset toward the target over one
			// second.
			m_UVTweener = m_CylinderRenderer.sharedMaterial.DOOffset(m_FemaleVisualData.UvOffset, 1f).SetEase(Ease.OutCubic);
			break;
		case GameEnums.eGender.FEMALE:
			for (int k = 0; k < m_SphereRenderers.Count; k++)
			{
				m_ColorTweener = m_SphereRenderers[k].sharedMaterial.DOColor(m_MaleVisualData.SphereColor, "_TintColor", 1f).SetEase(Ease.OutCubic);
			}
			m_UVTweener = m_CylinderRenderer.sharedMaterial.DOOffset(m_MaleVisualData.UvOffset, 1f).SetEase(Ease.OutCubic);
			break;
		default:
			for (int i = 0; i < m_SphereRenderers.Count; i++)
			{
				m_ColorTweener = m_SphereRenderers[i].sharedMaterial.DOColor(m_DefaultVisualData.SphereColor, "_TintColor", 1f).SetEase(Ease.OutCubic);
			}
			m_UVTweener = m_CylinderRenderer.sharedMaterial.DOOffset(m_DefaultVisualData.UvOffset, 1f).SetEase(Ease.OutCubic);
			break;
		}
	}

	private void KillVisualTweeners()
	{
		if (m_UVTweener != null)
		{
			m_UVTweener.Kill();
			m_UVTweener = null;
		}
		if (m_ColorTweener != null)
		{
			m_ColorTweener.Kill();
			m_ColorTweener = null;
		}
	}

	private void KillRotationTweener()
	{
		if (m_RotationTweener != null)
		{
			m_RotationTweener.Kill();
			m_RotationTweener = null;
		}
	}
}
