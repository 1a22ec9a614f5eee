/*
 * Picks the visuals for an object whose shape can switch to one worn on a character, and skins
 * those visuals with that character's body and hair textures. SetOnCharacterVisualForCharacter
 * stores the character and switches to the ON_CHARACTER shape. The base class then calls the
 * ApplyVisualData override, which may swap in a per-character override's data before passing it
 * on. The stored character and the last applied data are shared state: the hair-colouring and hat
 * show/hide methods read them afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterShapeVisualBehaviourComponent : ShapedVisualBehaviourComponent
{
		/// <summary>
		/// Pairs a container object and its visual data with the characters that should get them in
		/// place of the default on-character visual.
		/// </summary>
		[Serializable]
		public class OnCharacterCustomizationShapeOverride
		{
				public GameObject m_OnCharacterContainer;
				public VisualBehaviourData m_VisualBehaviourData;
				public List<GameEnums.eCharacters> m_Characters = new List<GameEnums.eCharacters>();
		}

		/// <summary>
		/// Shader property names that receive the hair base and highlight ramp textures.
		/// </summary>
		protected const string HAIR_TEXTURE_RAMP_MAIN = "_BlackVertexRampTex";
		protected const string HAIR_TEXTURE_RAMP_HIGHLIGHT = "_RedVertexRampTex";

		protected CharacterComponent m_CurrentCharacterComponent;
		protected VisualBehaviourData m_CurrentVisualBehaviourData;

		[SerializeField]
		protected List<OnCharacterCustomizationShapeOverride> m_OnCharacterCustomizationShapeOverrides = new List<OnCharacterCustomizationShapeOverride>();

		public override void Initialize(InteractiveObject interactiveObject)
		{
				base.Initialize(interactiveObject);

				// Entries or data left null in the inspector are skipped here.
				for (int i = 0, count = m_OnCharacterCustomizationShapeOverrides.Count; i < count; i++)
				{
						if (m_OnCharacterCustomizationShapeOverrides[i] != null && m_OnCharacterCustomizationShapeOverrides[i].m_VisualBehaviourData != null)
						{
								m_OnCharacterCustomizationShapeOverrides[i].m_VisualBehaviourData.Initialize();
						}
				}
		}

		override protected void OnDestroy()
		{
				base.OnDestroy();

				m_CurrentCharacterComponent = null;
		}

		public void SetOnCharacterVisualForCharacter(CharacterComponent characterComponent)
		{
				m_CurrentCharacterComponent = characterComponent;
				SetVisualShape(GameEnums.eVisualComponentShape.ON_CHARACTER);
		}

		public override void SetVisualShape(GameEnums.eVisualComponentShape newShape, bool updateInitialBounds = true, bool updateBoxCollider = true)
		{
				// custom onCharacter hat visuals need to be deactivated.
				for (int i = 0, count = m_OnCharacterCustomizationShapeOverrides.Count; i < count; i++)
				{
						m_OnCharacterCustomizationShapeOverrides[i].m_VisualBehaviourData.SetVisualActive(false);
				}

				base.SetVisualShape(newShape, updateInitialBounds, updateBoxCollider);
		}

		/// <summary>
		/// Recolours hair after the character's customization changes. Only the first ON_CHARACTER
		/// entry in the base list is coloured, because of the break, while every override whose
		/// data is ON_CHARACTER is coloured.
		/// </summary>
		public void UpdateHairColor()
		{
				if (m_VisualBehaviourDatas != null)
				{
						for (int i = 0, count = m_VisualBehaviourDatas.Count; i < count; i++)
						{
								if (m_VisualBehaviourDatas[i] != null && m_VisualBehaviourDatas[i].m_VisualComponentShape == GameEnums.eVisualComponentShape.ON_CHARACTER)
								{
										ColorVisualDataHair(m_VisualBehaviourDatas[i]);
										break;
								}
						}
				}

				if (m_OnCharacterCustomizationShapeOverrides != null)
				{
						for (int i = 0, count = m_OnCharacterCustomizationShapeOverrides.Count; i < count; i++)
						{
								if (m_OnCharacterCustomizationShapeOverrides[i] != null && m_OnCharacterCustomizationShapeOverrides[i].m_VisualBehaviourData != null && m_OnCharacterCustomizationShapeOverrides[i].m_VisualBehaviourData.m_VisualComponentShape == GameEnums.eVisualComponentShape.ON_CHARACTER)
								{
										ColorVisualDataHair(m_OnCharacterCustomizationShapeOverrides[i].m_VisualBehaviourData);
								}
						}
				}
		}

		public void ShowHat()
		{
				// Reactivates every mesh filter's object of the data applied last, undoing
				// HideHat.
				if (m_CurrentVisualBehaviourData != null && m_CurrentVisualBehaviourData.m_MeshFilters != null)
				{
						for (int j = 0; j < m_CurrentVisualBehaviourData.m_MeshFilters.Count; j++)
						{
								m_CurrentVisualBehaviourData.m_MeshFilters[j].gameObject.SetActive(true);
						}
				}
		}

		public void HideHat()
		{
				if (m_CurrentVisualBehaviourData != null && m_CurrentVisualBehaviourData.m_MeshFilters != null)
				{
						for (int j = 0; j < m_CurrentVisualBehaviourData.m_MeshFilters.Count; j++)
						{
								m_CurrentVisualBehaviourData.m_MeshFilters[j].gameObject.SetActive(false);
						}
				}
		}

		/// <summary>
		/// Dereferences the stored character without checking it, so a character must already be
		/// set by SetOnCharacterVisualForCharacter. Each hair ramp is replaced only when the
		/// character has that texture.
		/// </summary>
		protected void ColorVisualDataHair(VisualBehaviourData selectedData)
		{
				if (selectedData != null)
				{
						if (m_CurrentCharacterComponent.CharacterCustomizations.HairBaseTexture != null)
						{
								selectedData.SetTexture(m_CurrentCharacterComponent.CharacterCustomizations.HairBaseTexture, HAIR_TEXTURE_RAMP_MAIN);
						}

						if (m_CurrentCharacterComponent.CharacterCustomizations.HairHighlightTexture != null)
						{
								selectedData.SetTexture(m_CurrentCharacterComponent.CharacterCustomizations.HairHighlightTexture, HAIR_TEXTURE_RAMP_HIGHLIGHT);
						}
				}
		}

		protected override void ApplyVisualData(VisualBehaviourData selectedData, bool updateInitialBounds = true, bool updateBoxCollider = true)
		{
				// For an ON_CHARACTER shape with a stored character, each override container is
				// switched on or off by membership. Its data replaces the selected data, and the
				// last matching entry wins: with override 0 listing {A} and override 1 listing {A,
				// B}, character A activates both containers and ends with override 1's data.
				if (selectedData.m_VisualComponentShape == GameEnums.eVisualComponentShape.ON_CHARACTER)
				{
						if (m_CurrentCharacterComponent != null)
						{
								for (int i = 0, count = m_OnCharacterCustomizationShapeOverrides.Count; i < count; i++)
								{
										OnCharacterCustomizationShapeOverride customizationShape = m_OnCharacterCustomizationShapeOverrides[i];
										if (m_OnCharacterCustomizationShapeOverrides[i].m_Characters.Contains(m_CurrentCharacterComponent.CharacterName))
										{
												customizationShape.m_OnCharacterContainer.SetActive(true);
												selectedData = customizationShape.m_VisualBehaviourData;
										}
										else
										{
												customizationShape.m_OnCharacterContainer.SetActive(false);
										}
								}

								selectedData.SetCharacterSkinTexture(m_CurrentCharacterComponent.CharacterCustomizations.BodySkinTexture, "_MainTex");

								if (m_CurrentCharacterComponent.CharacterCustomizations.HairBaseTexture != null)
								{
										selectedData.SetTexture(m_CurrentCharacterComponent.CharacterCustomizations.HairBaseTexture, HAIR_TEXTURE_RAMP_MAIN);
								}

								if (m_CurrentCharacterComponent.CharacterCustomizations.HairHighlightTexture != null)
								{
										selectedData.SetTexture(m_CurrentCharacterComponent.CharacterCustomizations.HairHighlightTexture, HAIR_TEXTURE_RAMP_HIGHLIGHT);
								}
						}
				}
				else
				{
						// Any other shape drops the character, so later hair colouring needs a new
						// call to SetOnCharacterVisualForCharacter.
						m_CurrentCharacterComponent = null;
				}

				// When the data changes, the previous data's meshes are reactivated so that a hat
				// hidden by HideHat doesn't stay hidden.
				if (m_CurrentVisualBehaviourData != null && m_CurrentVisualBehaviourData != selectedData)
				{
						ShowHat();
				}

				m_CurrentVisualBehaviourData = selectedData;

				base.ApplyVisualData(selectedData, updateInitialBounds, updateBoxCollider);
		}
}
