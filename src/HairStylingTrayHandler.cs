/*
 * Runs the hair-styling room's four scrollable trays for one character: accessories, hairs,
 * primary hair colors and secondary hair colors. Initialize picks per-character tray data, routes
 * every tap into OnTrayItemTapped and builds the selected-item markers. A tap either recolors the
 * hair through the coloration service or loads a customization prefab and wears or removes it.
 * Afterwards hats and hair are kept compatible through HairAccessoriesCompabilityDatabase, and
 * UpdateSelectedItemIcons repaints the bottles, moves the selection marker and greys out excluded
 * accessories. RandomizeClothing rolls random unlocked glasses, hair, hat and colors and snaps the
 * trays to them.
 */
using GardeTro;
using TelraTia.UnityIAP.Products;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HairStylingTrayHandler : BaseVirtualTrayHandler
{
	[SerializeField]
	protected Tray m_AccessoriesTray;
	[SerializeField]
	protected Tray m_HairsTray;
	[SerializeField]
	protected Tray m_PrimaryColorsTray;
	[SerializeField]
	protected Tray m_SecondaryColorsTray;
	/// <summary>
	/// Scratch lists of items whose pack is unlocked. RandomizeClothing and SwapCompatibleClothing
	/// rebuild them on each call, so they stay null until one of those runs.
	/// </summary>
	protected List<WinnableObject> m_TempPossibleAccessories;
	protected List<WinnableObject> m_TempPossibleHairs;
	protected List<WinnableObject> m_TempPossiblePrimaryColors;
	protected List<WinnableObject> m_TempPossibleSecondaryColors;
	/// <summary>
	/// Vertical lift of the selection marker above a color bottle. For example, a bottle at y = 2
	/// puts the marker at y = 7.
	/// </summary>
	protected const float COLOR_BOTTLE_HEIGHT_OFFSET = 5f;
	protected const float SCROLL_TO_VELOCITY = 2750f;
	/// <summary>
	/// RandomizeClothing puts on a hat only when Random.value is at least this value, which is
	/// about half of the rolls.
	/// </summary>
	protected const float RANDOM_ACCESSORIES_THRESHOLD = .5f;
	/// <summary>
	/// Glasses are rolled only when Random.value is at least 0.8, which is about one roll in five.
	/// </summary>
	protected const float RANDOM_GLASSES_THRESHOLD = .8f;
	/// <summary>
	/// Keyed by the controlled character and read with the indexer in InitializeTrays, so a
	/// character without an entry throws there. Several characters share a data type, but each
	/// entry is its own instance.
	/// </summary>
	private readonly Dictionary<GameEnums.eCharacters, TrayData> AccessoriesTrayDataDictionary = new Dictionary<GameEnums.eCharacters, TrayData>
	{
		{ GameEnums.eCharacters.RALVOVIK, new RalvovikAccessoriesTrayData() },
		{ GameEnums.eCharacters.KEN, new KenAccessoriesTrayData() },
		{ GameEnums.eCharacters.NIKKI, new RalvovikAccessoriesTrayData() },
		{ GameEnums.eCharacters.TERESA, new RalvovikAccessoriesTrayData() },
		{ GameEnums.eCharacters.SKIPPER, new RalvovikAccessoriesTrayData() },
		{ GameEnums.eCharacters.RENEE, new RalvovikAccessoriesTrayData() },
		{ GameEnums.eCharacters.DAISY, new RalvovikAccessoriesTrayData() },
		{ GameEnums.eCharacters.CHELSEA, new RalvovikAccessoriesTrayData() },
		{ GameEnums.eCharacters.STACIE, new RalvovikAccessoriesTrayData() }
	};
	/// <summary>
	/// Hairs are the only tray whose data type differs for every one of the nine characters.
	/// </summary>
	private readonly Dictionary<GameEnums.eCharacters, TrayData> HairsTrayDataDictionary = new Dictionary<GameEnums.eCharacters, TrayData>
	{
		{ GameEnums.eCharacters.RALVOVIK, new RalvovikHairsTrayData() },
		{ GameEnums.eCharacters.KEN, new KenHairsTrayData() },
		{ GameEnums.eCharacters.NIKKI, new NikkiHairsTrayData() },
		{ GameEnums.eCharacters.TERESA, new TeresaHairsTrayData() },
		{ GameEnums.eCharacters.SKIPPER, new SkipperHairsTrayData() },
		{ GameEnums.eCharacters.RENEE, new ReneeHairsTrayData() },
		{ GameEnums.eCharacters.DAISY, new DaisyHairsTrayData() },
		{ GameEnums.eCharacters.CHELSEA, new ChelseaHairsTrayData() },
		{ GameEnums.eCharacters.STACIE, new StacieHairsTrayData() }
	};
	private readonly Dictionary<GameEnums.eCharacters, TrayData> PrimaryColorsTrayDataDictionary = new Dictionary<GameEnums.eCharacters, TrayData>
	{
		{ GameEnums.eCharacters.RALVOVIK, new RalvovikPrimaryColorsTrayData() },
		{ GameEnums.eCharacters.KEN, new RalvovikPrimaryColorsTrayData() },
		{ GameEnums.eCharacters.NIKKI, new RalvovikPrimaryColorsTrayData() },
		{ GameEnums.eCharacters.TERESA, new RalvovikPrimaryColorsTrayData() },
		{ GameEnums.eCharacters.SKIPPER, new RalvovikPrimaryColorsTrayData() },
		{ GameEnums.eCharacters.RENEE, new RalvovikPrimaryColorsTrayData() },
		{ GameEnums.eCharacters.DAISY, new RalvovikPrimaryColorsTrayData() },
		{ GameEnums.eCharacters.CHELSEA, new RalvovikPrimaryColorsTrayData() },
		{ GameEnums.eCharacters.STACIE, new RalvovikPrimaryColorsTrayData() }
	};
	private readonly Dictionary<GameEnums.eCharacters, TrayData> SecondaryColorsTrayDataDictionary = new Dictionary<GameEnums.eCharacters, TrayData>
	{
		{ GameEnums.eCharacters.RALVOVIK, new RalvovikSecondaryColorsTrayData() },
		{ GameEnums.eCharacters.KEN, new RalvovikSecondaryColorsTrayData() },
		{ GameEnums.eCharacters.NIKKI, new RalvovikSecondaryColorsTrayData() },
		{ GameEnums.eCharacters.TERESA, new RalvovikSecondaryColorsTrayData() },
		{ GameEnums.eCharacters.SKIPPER, new RalvovikSecondaryColorsTrayData() },
		{ GameEnums.eCharacters.RENEE, new RalvovikSecondaryColorsTrayData() },
		{ GameEnums.eCharacters.DAISY, new RalvovikSecondaryColorsTrayData() },
		{ GameEnums.eCharacters.CHELSEA, new RalvovikSecondaryColorsTrayData() },
		{ GameEnums.eCharacters.STACIE, new RalvovikSecondaryColorsTrayData() }
	};

	/// <summary>
	/// m_CharacterController is assigned before InitializeTrays because that method reads the
	/// character's name from it. The tray dictionary must exist before any Show, Hide or icon call
	/// indexes it.
	/// </summary>
	public override void Initialize(BaseVirtualRoomCharacterController characterController)
	{
		base.Initialize(characterController);
		m_CharacterController = characterController;
		InitializeTrays();
		InitializeSelectedItemsDictionary();
		AudioManager.Instance.PlaySFX("BDH_MC_TrayIN");
	}

	public override void ShowPanels()
	{
		base.ShowPanels();
		m_AccessoriesTray.Show();
		m_HairsTray.Show();
		m_PrimaryColorsTray.Show();
		m_SecondaryColorsTray.Show();
	}

	/// <summary>
	/// Unknown tray types are ignored. Several tray types resolve to the same shared Tray, so
	/// asking for a character-specific hair tray shows m_HairsTray.
	/// </summary>
	public override void ShowPanel(GameEnums.eTrayType trayType)
	{
		if (m_TrayDictionary.TryGetValue(trayType, out Tray tray))
		{
			tray.Show();
		}
	}

	public override void HidePanels()
	{
		base.HidePanels();
		m_AccessoriesTray.Hide();
		m_HairsTray.Hide();
		m_PrimaryColorsTray.Hide();
		m_SecondaryColorsTray.Hide();
	}

	public override void HidePanel(GameEnums.eTrayType trayType)
	{
		if (m_TrayDictionary.TryGetValue(trayType, out Tray tray))
		{
			tray.Hide();
		}
	}

	/// <summary>
	/// Handles only color trays and hair trays; any other tray returns after the base update and
	/// skips the accessory greying at the end.
	/// </summary>
	public override void UpdateSelectedItemIcons(GameEnums.eTrayType trayType)
	{
		base.UpdateSelectedItemIcons(trayType);
		if ((trayType != GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY) &&
			(trayType != GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY) &&
			(trayType != GameEnums.eTrayType.HAIR_STYLING_KEN_MAIN_COLOR_TRAY) &&
			(trayType != GameEnums.eTrayType.HAIR_STYLING_KEN_SECONDARY_COLOR_TRAY) &&
			!IsHairTray(trayType))
		{
			return;
		}
		// A hair tray is never a primary color tray, so for hair trays currentHairColor holds the
		// highlight texture. If that texture is null, the bottle repaint is skipped.
		bool isHairTray = IsHairTray(trayType);
		bool isPrimaryHairColor = (trayType == GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY) ||
								  (trayType == GameEnums.eTrayType.HAIR_STYLING_KEN_MAIN_COLOR_TRAY);
		CharacterCustomizations currentCustomizations = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;
		Texture currentHairColor = isPrimaryHairColor ? currentCustomizations.HairBaseTexture : currentCustomizations.HairHighlightTexture;
		if (currentHairColor != null)
		{
			Tray currentTray = m_TrayDictionary[trayType];
			// If we aren't on a hair tray, remove current selected icons before moving on
			if (!isHairTray)
			{
				// Color trays hide their markers first, so a stale marker stays hidden when no
				// bottle matches the current texture.
				m_SelectedItemDictionary[trayType].ForEach(selectedItem => selectedItem.Icon.gameObject.SetActive(false));
			}
			bool foundFirstSelectedColorOrHair = false;
			for (int i = 0; i < currentTray.BDHScrollItemController.ScrollData.ComponentList.Count; i++)
			{
				BDHScrollDataItem dataItem = currentTray.BDHScrollItemController.ScrollData.ComponentList[i] as BDHScrollDataItem;
				HairBottleColorUI hairColorUI = dataItem.GetItemDataHolder(dataItem.ItemId)
														.GetComponent<HairBottleColorUI>();
				if (hairColorUI != null)
				{
					// On the hair tray each bottle shows both current colors. On color trays only
					// the bottle's secondary tint follows the base texture.
					if (isHairTray)
					{
						hairColorUI.ChangePrimaryColor(currentCustomizations.HairBaseTexture);
						hairColorUI.ChangeSecondaryColor(currentCustomizations.HairHighlightTexture);
					}
					else
					{
						hairColorUI.ChangeSecondaryColor(currentCustomizations.HairBaseTexture);
					}
				}
				// Color or Hair visually match with our current hair, we are done here 
				if (!foundFirstSelectedColorOrHair && !isHairTray)
				{
					if ((isPrimaryHairColor && ApplicationServices.Instance.CharacterHairColorationService.PrimaryColorIDMatchesTexture(dataItem.ItemId, currentHairColor.name)) ||
							(!isPrimaryHairColor && ApplicationServices.Instance.CharacterHairColorationService.SecondaryColorIDMatchesTexture(dataItem.ItemId, currentHairColor.name)))
					{
						SelectedItem selectedItem = m_SelectedItemDictionary[trayType][0];
						selectedItem.Icon.gameObject.SetActive(true);
						selectedItem.Icon.transform.parent = dataItem.m_ToBeDisplayed.transform;
						selectedItem.Icon.transform.position = new UnityEngine.Vector3(dataItem.m_ToBeDisplayed.transform.position.x, dataItem.m_ToBeDisplayed.transform.position.y + COLOR_BOTTLE_HEIGHT_OFFSET, dataItem.m_ToBeDisplayed.transform.position.z + SelectedIconOffsetZValue);
						// ClothingHighlightDictionary is read with the indexer, so every matching
						// color ID needs an entry there.
						selectedItem.Icon.CurrentSprite = ClothingHighlightDictionary[dataItem.ItemId];
						// Only a changed selection replays the pop-in. The running tween is
						// killed, the scale is reset to zero and grows to one over 0.25 s with
						// OutBack. Clearing the flag keeps later refreshes from animating again.
						if (selectedItem.ItemWasChanged)
						{
							selectedItem.Tweener.Kill();
							selectedItem.Icon.transform.localScale = Vector3.zero;
							selectedItem.ItemWasChanged = false;
							selectedItem.Tweener = selectedItem.Icon.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack);
						}
						foundFirstSelectedColorOrHair = true;
					}
				}
			}
		}
		// Reached for hair and color trays whether or not a hair texture was found.
		UpdateAccessoryCompatibilityVisuals();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Null-conditional because these lists exist only after a randomize or a compatibility
		// swap.
		m_TempPossibleAccessories?.Clear();
		m_TempPossibleHairs?.Clear();
		m_TempPossiblePrimaryColors?.Clear();
		m_TempPossibleSecondaryColors?.Clear();
	}

	protected override void ResetVirtualMirrorTray()
	{
		base.ResetVirtualMirrorTray();
		// Skips the rebuild when any tray reference is missing, because every step below touches
		// all four trays.
		if (m_AccessoriesTray == null ||
			m_HairsTray == null ||
			m_PrimaryColorsTray == null ||
			m_SecondaryColorsTray == null)
		{
			return;
		}
		// The marker dictionary is rebuilt before the trays are reinitialized, and icons are
		// refreshed last so they land on the fresh tray items.
		DestroySelectedItemDictionary();
		InitializeSelectedItemsDictionary();
		m_AccessoriesTray.ReinitializeTray();
		m_HairsTray.ReinitializeTray();
		m_PrimaryColorsTray.ReinitializeTray();
		m_SecondaryColorsTray.ReinitializeTray();
		UpdateSelectedItemIcons();
	}

	protected override void PurchaseSucceeded(StoreProduct storeProduct)
	{
		base.PurchaseSucceeded(storeProduct);
		// Rebuilds the trays only when a subscription is enabled and active; other purchases leave
		// the trays as they are.
		if (BDHPackAvailability.SubscriptionEnabled && SubscriptionManager.Instance.IsSubscriptionActive)
		{
			m_AccessoriesTray.ReinitializeTray();
			m_HairsTray.ReinitializeTray();
			m_PrimaryColorsTray.ReinitializeTray();
			m_SecondaryColorsTray.ReinitializeTray();
			m_SelectedItemDictionary.Clear();
			m_SelectedItemDictionary = null;
			InitializeSelectedItemsDictionary();
		}
	}
	
	/// <summary>
	/// Wears random unlocked items and then keeps hat and hair compatible. Because the hat is
	/// chosen after the hair, SwapCompatibleClothing may take the hat off again.
	/// </summary>
	protected override void RandomizeClothing()
	{
		base.RandomizeClothing();
		CharacterCustomizations characterCustomizations = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;
		// Glasses and hat are removed first, so the only accessories left are those rolled below.
		characterCustomizations.RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts.GLASSES);
		characterCustomizations.RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts.HAT);

		m_TempPossibleAccessories = m_AccessoriesTray.TrayData.GetDataList().Where(w => IsPackUnlockedForItem(w.WinnableObjectName)).ToList();
		if (UnityEngine.Random.value >= RANDOM_GLASSES_THRESHOLD)
		{
			List<WinnableObject> possibleGlassesList = m_TempPossibleAccessories.Where(x => WinnableObjectManagerService.ACCESSORIES_GLASSES.Contains(x.WinnableObjectName)).ToList();
			// The returned value is used as an index into the list passed in, and a negative value
			// means nothing was worn. Snapping happens only when the tray holds more items than
			// m_MaxTrayItemsBeforeSnap.
			int itemIndex = WearRandomClothing(m_AccessoriesTray, possibleGlassesList, false);
			if (itemIndex >= 0 && m_AccessoriesTray.TrayData.GetDataList().Count > m_MaxTrayItemsBeforeSnap)
			{
				// FirstItemAtBegin is switched off around SnapToItem and restored right after. The
				// same pattern is used for the hair and color trays below.
				m_AccessoriesTray.BDHScrollItemController.FirstItemAtBegin = false;
				m_AccessoriesTray.BDHScrollItemController.SnapToItem(possibleGlassesList[itemIndex].WinnableObjectName);
				m_AccessoriesTray.BDHScrollItemController.FirstItemAtBegin = true;
			}
		}

		// Randomize Hair + Colors
		List<WinnableObject> trayData = m_HairsTray.TrayData.GetDataList();
		// Counted before the unlocked filter, so the snap threshold below compares against the
		// full tray size.
		int originalHairCount = trayData.Count;
		m_TempPossibleHairs = trayData.Where(w => IsPackUnlockedForItem(w.WinnableObjectName)).ToList();
		m_TempPossiblePrimaryColors = m_PrimaryColorsTray.TrayData.GetDataList().Where(w => IsPackUnlockedForItem(w.WinnableObjectName)).ToList();
		m_TempPossibleSecondaryColors = m_SecondaryColorsTray.TrayData.GetDataList().Where(w => IsPackUnlockedForItem(w.WinnableObjectName)).ToList();
		int hairItemIndex = WearRandomClothing(m_HairsTray, m_TempPossibleHairs, false);
		if (UnityEngine.Random.value >= RANDOM_ACCESSORIES_THRESHOLD)
		{
			List<WinnableObject> possibleHatsList = m_TempPossibleAccessories.Where(x => WinnableObjectManagerService.ACCESSORIES_HATS.Contains(x.WinnableObjectName)).ToList();
			int itemIndex = WearRandomClothing(m_AccessoriesTray, possibleHatsList , false);
			if (itemIndex >= 0 && m_AccessoriesTray.TrayData.GetDataList().Count > m_MaxTrayItemsBeforeSnap)
			{
				m_AccessoriesTray.BDHScrollItemController.FirstItemAtBegin = false;
				m_AccessoriesTray.BDHScrollItemController.SnapToItem(possibleHatsList[itemIndex].WinnableObjectName);
				m_AccessoriesTray.BDHScrollItemController.FirstItemAtBegin = true;
			}
		}
		// Random.Range with ints excludes the upper bound, so six unlocked colors give an index
		// from 0 to 5. An empty list would make the indexing below fail, so at least one unlocked
		// color is needed in each color tray.
		int randomIndex1 = UnityEngine.Random.Range(0, m_TempPossiblePrimaryColors.Count);
		int randomIndex2 = UnityEngine.Random.Range(0, m_TempPossibleSecondaryColors.Count);
		ChangeHairColor(m_TempPossiblePrimaryColors[randomIndex1].WinnableObjectName, true);
		ChangeHairColor(m_TempPossibleSecondaryColors[randomIndex2].WinnableObjectName, false);
		m_HairsTray.BDHScrollItemController.FirstItemAtBegin = false;
		m_PrimaryColorsTray.BDHScrollItemController.FirstItemAtBegin = false;
		m_SecondaryColorsTray.BDHScrollItemController.FirstItemAtBegin = false;
		// Snap to indexes
		if (hairItemIndex >= 0 && originalHairCount > m_MaxTrayItemsBeforeSnap)
		{
			m_HairsTray.BDHScrollItemController.SnapToItem(m_TempPossibleHairs[hairItemIndex].WinnableObjectName);
		}
		// Color trays always snap to the rolled bottle, unlike hair and accessories, which snap
		// only past the size threshold.
		m_PrimaryColorsTray.BDHScrollItemController.SnapToItem(m_TempPossiblePrimaryColors[randomIndex1].WinnableObjectName);
		m_SecondaryColorsTray.BDHScrollItemController.SnapToItem(m_TempPossibleSecondaryColors[randomIndex2].WinnableObjectName);
		m_HairsTray.BDHScrollItemController.FirstItemAtBegin = true;
		m_PrimaryColorsTray.BDHScrollItemController.FirstItemAtBegin = true;
		m_SecondaryColorsTray.BDHScrollItemController.FirstItemAtBegin = true;
		// Passing the hair tray makes the worn hat get checked against the new hair and removed if
		// that hair excludes it.
		SwapCompatibleClothing(GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY);
		UpdateSelectedItemIcons();
		m_CharacterController.Do720Spin(false);
		AudioManager.Instance.PlaySFX("BDH_MC_ItemON");
	}

	#region PRIVATE METHODS
	/// <summary>
	/// Ken and per-character hair tray types all map onto the same four serialized trays. This lets
	/// any variant reported by a tapped item resolve to a real Tray.
	/// </summary>
	private void InitializeTrays()
	{
		m_TrayDictionary = new Dictionary<GameEnums.eTrayType, Tray>()
		{
			{ GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY, m_AccessoriesTray },
			{ GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY, m_HairsTray  },
			{ GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY, m_PrimaryColorsTray },
			{ GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY, m_SecondaryColorsTray },
			{ GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY, m_AccessoriesTray },
			{ GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY, m_HairsTray },
			{ GameEnums.eTrayType.HAIR_STYLING_KEN_MAIN_COLOR_TRAY, m_PrimaryColorsTray },
			{ GameEnums.eTrayType.HAIR_STYLING_KEN_SECONDARY_COLOR_TRAY, m_SecondaryColorsTray },
			{ GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY, m_HairsTray },
			{ GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY, m_HairsTray },
			{ GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY, m_HairsTray },
			{ GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY, m_HairsTray },
			{ GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY, m_HairsTray },
			{ GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY, m_HairsTray },
			{ GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY, m_HairsTray }
		};
		GameEnums.eCharacters characterName = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterName;
		m_AccessoriesTray.TrayData = AccessoriesTrayDataDictionary[characterName];
		m_HairsTray.TrayData = HairsTrayDataDictionary[characterName];
		m_PrimaryColorsTray.TrayData = PrimaryColorsTrayDataDictionary[characterName];
		m_SecondaryColorsTray.TrayData = SecondaryColorsTrayDataDictionary[characterName];
		// Every tray reports taps to the same handler, which reads the tray type from the tapped
		// item to decide what to do.
		m_AccessoriesTray.BDHScrollItemController.AddOnItemContainerTappedAction(OnTrayItemTapped);
		m_HairsTray.BDHScrollItemController.AddOnItemContainerTappedAction(OnTrayItemTapped);
		m_PrimaryColorsTray.BDHScrollItemController.AddOnItemContainerTappedAction(OnTrayItemTapped);
		m_SecondaryColorsTray.BDHScrollItemController.AddOnItemContainerTappedAction(OnTrayItemTapped);
	}

	/// <summary>
	/// Covers the same fifteen tray types as m_TrayDictionary. UpdateSelectedItemIcons indexes both
	/// dictionaries with the same key, so the two key sets must stay in step.
	/// </summary>
	private void InitializeSelectedItemsDictionary()
	{
		m_SelectedItemDictionary = new Dictionary<GameEnums.eTrayType, List<SelectedItem>>();
		PopulateItemDictionary(GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_KEN_HAIR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_KEN_MAIN_COLOR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_KEN_SECONDARY_COLOR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_CHELSEA_HAIR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_DAISY_HAIR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_NIKKI_HAIR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_RENEE_HAIR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_SKIPPER_HAIR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_STACIE_HAIR_TRAY, null, false, true);
		PopulateItemDictionary(GameEnums.eTrayType.HAIR_STYLING_TERESA_HAIR_TRAY, null, false, true);
	}

	/// <summary>
	/// An item ID with no texture in the coloration service changes nothing. It sets no flag, plays
	/// no VFX and triggers no animation.
	/// </summary>
	private void ChangeHairColor(string itemId, bool primaryColor)
	{
		CharacterCustomizations customizations = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;
		if (customizations != null)
		{
			Texture hairTexture = ApplicationServices.Instance.CharacterHairColorationService.GetHairTexture(itemId);
			if (hairTexture != null)
			{
				SwapHairColor(customizations, primaryColor, hairTexture);
				CharacterComponent characterComponent = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>();
				if (characterComponent != null)
				{
					characterComponent.UpdateCharacterDataInfo();
					m_CharacterController.HasChangedHairColor = true;
					// The color-change VFX plays only when the controller is a
					// HairStylingCharacterController; the reaction animation plays for any
					// controller.
					if (m_CharacterController is HairStylingCharacterController hscc)
					{
						hscc.DoColorChangeVFX(hairTexture, primaryColor);
					}
					m_CharacterController.DoHairColorReactionAnimation();
				}
			}
		}
	}

	/// <summary>
	/// A primary color goes to the base texture and a secondary color to the highlight texture,
	/// then the hair material is refreshed to show it.
	/// </summary>
	private void SwapHairColor(CharacterCustomizations characterCustomizations, bool primaryColor, Texture hairTexture)
	{
		if (characterCustomizations != null && hairTexture != null)
		{
			if (primaryColor)
			{
				characterCustomizations.HairBaseTexture = hairTexture;
			}
			else
			{
				characterCustomizations.HairHighlightTexture = hairTexture;
			}
			m_CharacterController.UpdateHairMaterial();
		}
	}

	/// <summary>
	/// Locked items open the store instead of being worn. Color trays recolor the hair, and every
	/// other tray loads the item's prefab and toggles it on or off.
	/// </summary>
	private void OnTrayItemTapped(BDHItemContainer tappedItemContainer, string itemId)
	{
		BDHScrollDataItem scrollDataItem = tappedItemContainer.ScrollDataItem as BDHScrollDataItem;
		GameEnums.eTrayType trayType = scrollDataItem.TrayData.GetTrayType();
		if (IsPackUnlockedForItem(itemId))
		{
			CharacterCustomizations characterCustomizations = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;
			if ((trayType == GameEnums.eTrayType.HAIR_STYLING_MAIN_COLOR_TRAY) ||
				(trayType == GameEnums.eTrayType.HAIR_STYLING_KEN_MAIN_COLOR_TRAY))
			{
				ChangeHairColor(itemId, true);
			}
			else if ((trayType == GameEnums.eTrayType.HAIR_STYLING_SECONDARY_COLOR_TRAY) ||
					 (trayType == GameEnums.eTrayType.HAIR_STYLING_KEN_SECONDARY_COLOR_TRAY))
			{
				ChangeHairColor(itemId, false);
			}
			else
			{
				// A fresh instance is loaded for every tap, so each path below either hands it to
				// the controller or destroys it.
				InteractiveObject newCustomization = HouseItemLoader.LoadInteractiveObject(tappedItemContainer.m_ItemId, scrollDataItem.TrayData.GetPrefabPath(), false);
				newCustomization.Initialize();
				CharacterCustomizationComponent newCustomizationComponent = newCustomization.GetInteractiveComponent<CharacterCustomizationComponent>();
				Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> bodyTypeToTray = GetCurrentBodyTrayType();
				foreach (GameEnums.eCharacterCustomizationBodyParts bodyPart in newCustomizationComponent.BodyParts)
				{
					// bodyTypeToTray is read with the indexer, so every body part of the item must
					// have a tray mapping.
					UpdateHighlightedItems(newCustomization, bodyTypeToTray[bodyPart], characterCustomizations);
				}
				// Unwear the clothing item, otherwise put the clothing item on (replace)
				CharacterCustomizationComponent currentCustomizations = newCustomization.GetInteractiveComponent<CharacterCustomizationComponent>();
				// Tapping an item that is already worn removes it, except on hair trays, where the
				// current hair stays on. Either way the loaded duplicate is destroyed.
				if (characterCustomizations.IsWearingCustomization(currentCustomizations))
				{
					if (!IsHairTray(trayType))
					{
						m_CharacterController.RemoveClothingPiece(newCustomization, scrollDataItem.TrayData.GetTrayType());
					}
					newCustomization.StartDestruction(true);
				}
				else
				{
					if (IsHairTray(trayType))
					{
						// The conflicting hat is removed before the swap so the new hair is not
						// shown under a hat it excludes.
						RemoveImcompatibleAccessory(newCustomizationComponent);
					}
					(m_CharacterController).SwapClothingPiece(newCustomization, scrollDataItem.TrayData.GetTrayType());
					// For accessory trays this may replace the hair; for hair trays it checks the
					// hat again against the hair now worn.
					SwapCompatibleClothing(trayType);
				}
			}

			UpdateSelectedItemIcons();
			AudioManager.Instance.PlaySFX("BDH_MC_ItemON");
		} 
		else 
		{
			OpenStoreForItem(itemId);
		}
	}

    /// <summary>
    /// Checks only the HAT slot, so glasses are never removed here. Compatibility is tested on the
    /// CachedFormattedName of the hair and of the hat.
    /// </summary>
    private void RemoveImcompatibleAccessory(CharacterCustomizationComponent newHair)
	{
		CharacterCustomizations characterCustomizations = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;
		characterCustomizations.CurrentCustomizationsDictionary.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAT, out CharacterCustomizationComponent accessory);
		if (accessory != null && newHair != null && HairAccessoriesCompabilityDatabase.IsAccessoryExcluded(newHair.InteractiveObject.CachedFormattedName, accessory.InteractiveObject.CachedFormattedName))
		{
			characterCustomizations.RemoveCustomizationOnBodyPart(GameEnums.eCharacterCustomizationBodyParts.HAT);
		}
	}

	/// <summary>
	/// After a hair change, an excluded hat is removed. After an accessory change, the hat wins and
	/// the hair is replaced with a random unlocked hair the hat does not exclude.
	/// </summary>
	private void SwapCompatibleClothing(GameEnums.eTrayType lastSelectedTray)
	{
		CharacterCustomizations characterCustomizations = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;
		if (IsHairTray(lastSelectedTray))
		{
			characterCustomizations.CurrentCustomizationsDictionary.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAIR, out CharacterCustomizationComponent hair);
			RemoveImcompatibleAccessory(hair);
		}
		else if ((lastSelectedTray == GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY) || (lastSelectedTray == GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY))
		{
			characterCustomizations.CurrentCustomizationsDictionary.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAT, out CharacterCustomizationComponent accessory);
			characterCustomizations.CurrentCustomizationsDictionary.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAIR, out CharacterCustomizationComponent hair);
			// Replace Hair if excluded
			if (accessory != null && hair != null && HairAccessoriesCompabilityDatabase.IsAccessoryExcluded(hair.InteractiveObject.CachedFormattedName, accessory.InteractiveObject.CachedFormattedName))
			{
				List<ScrollDataItem> hairList = m_HairsTray.BDHScrollItemController.ScrollData.ComponentList;
				m_TempPossibleHairs = m_HairsTray.TrayData.GetDataList().Where(w => (IsPackUnlockedForItem(w.WinnableObjectName)) && (!HairAccessoriesCompabilityDatabase.IsAccessoryExcluded(w.WinnableObjectName, accessory.InteractiveObject.CachedFormattedName))).ToList();
				// When no unlocked hair fits the hat, the current hair stays on unchanged.
				if (m_TempPossibleHairs.Count > 0)
				{
					InteractiveObject newHair = HouseItemLoader.LoadInteractiveObject(m_TempPossibleHairs[UnityEngine.Random.Range(0, m_TempPossibleHairs.Count)].WinnableObjectName, m_HairsTray.TrayData.GetPrefabPath(), false);
					newHair.Initialize();
					// The swap always uses the generic hair tray type, whatever character-specific
					// hair tray is in use.
					m_CharacterController.SwapClothingPiece(newHair, GameEnums.eTrayType.HAIR_STYLING_HAIR_TRAY);
				}
			}
		}
	}

	/// <summary>
	/// Clears any earlier greying on both trays, then greys out each accessory that the worn hair
	/// excludes. Hair items are reset but never greyed out here.
	/// </summary>
	private void UpdateAccessoryCompatibilityVisuals()
	{
		CharacterComponent characterComponent = m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>();
		if (characterComponent == null)
		{
			return;
		}
		characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAIR, out CharacterCustomizationComponent hair);
		characterComponent.CharacterCustomizations.CurrentCustomizationsDictionary.TryGetValue(GameEnums.eCharacterCustomizationBodyParts.HAT, out CharacterCustomizationComponent accessory);
		List<ScrollDataItem> hairList = m_HairsTray.BDHScrollItemController.ScrollData.ComponentList;
		for (int i = 0; i < hairList.Count; i++)
		{
			BDHScrollDataItem scrollItem = hairList[i] as BDHScrollDataItem;
			scrollItem.ResetItemColor();
		}
		List<ScrollDataItem> accessoryList = m_AccessoriesTray.BDHScrollItemController.ScrollData.ComponentList;
		for (int i = 0; i < accessoryList.Count; i++)
		{
			BDHScrollDataItem scrollItem = accessoryList[i] as BDHScrollDataItem;
			scrollItem.ResetItemColor();
		}
		if (hair != null)
		{
			for (int i = 0; i < accessoryList.Count; i++)
			{
				BDHScrollDataItem scrollItem = accessoryList[i] as BDHScrollDataItem;
				// Accessory items are matched by their ItemId against the worn hair's
				// CachedFormattedName.
				if (HairAccessoriesCompabilityDatabase.IsAccessoryExcluded(hair.InteractiveObject.CachedFormattedName, scrollItem.ItemId))
				{
					scrollItem.GreyOutSprites();
				}
			}
		}
	}

	private void OpenStoreForItem(string itemId)
	{
		// Opens a popup for the biggest pack that contains the item. If no pack is found, the
		// general store opens without a forced popup.
		string fullitemId = ApplicationServices.Instance.StoreService.GetBiggestPackIncludingItem(itemId);
		if (!string.IsNullOrEmpty(fullitemId))
		{
			TelraTia.PackDefinitionModule.Pack pack = TelraTia.PackDefinitionModule.PackDefinition.Instance.GetPackForItem(itemId);
			// Telemetry is sent only when the pack definition knows the item, but the store opens
			// either way.
			if (pack != null)
			{ 
				Telemetry.Store_Tapped_Clothing(pack.Name); 
				Telemetry.Store_Opened("CLOTHING_UPSELL");
			}   
			ApplicationServices.Instance.StoreService.OpenStoreToPack(fullitemId, fullitemId, StoreService.eStoreForcedPopupType.POPUP, null);
		}
		else
		{
			ApplicationServices.Instance.StoreService.OpenStore(null, StoreService.eStoreForcedPopupType.NONE, null);
		}
	}
	#endregion
}
