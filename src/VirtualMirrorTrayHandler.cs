/*
 * Runs the virtual mirror's four clothing trays (hats, tops, bottoms, shoes) for one character.
 * The constructor builds fixed tables that map body parts to tray types and each character to the
 * data each tray lists. Initialize must run first: it reads the character's name from the
 * controller, gives each tray that character's data, registers OnTrayItemTapped on every tray and
 * builds the selected-item dictionary. A tap on an unlocked item puts it on or takes it off the
 * character, and a tap on a locked item opens an upsell popup or the store. RandomizeClothing
 * dresses the character in random unlocked items and scrolls the trays to show them.
 */
using System.Collections.Generic;
using System.Linq;
using GardeTro;
using TelraTia.PackDefinitionModule;
using TelraTia.UnityIAP.Products;
using UnityEngine;

public class VirtualMirrorTrayHandler : BaseVirtualTrayHandler
{
	/// <summary>
	/// Tray-type map used for the default character; it is the same instance that most
	/// per-character overrides below return.
	/// </summary>
	protected override Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> BodyPartToTrayTypeDictionary
	{
		get
		{
			return this.m_VirtualMirrorBodyPartToTrayTypeDictionary;
		}
	}

	/// <summary>
	/// Only Ken gets his own map, which points body parts at the Ken tray types.
	/// </summary>
	protected override Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> KenBodyPartToTrayTypeDictionary
	{
		get
		{
			return this.m_VirtualMirrorKenBodyPartToTrayTypeDictionary;
		}
	}

	/// <summary>
	/// Chelsea and every override after it return the shared non-Ken map, so a change to that map
	/// affects all of these characters at once.
	/// </summary>
	protected override Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> ChelseaBodyPartToTrayTypeDictionary
	{
		get
		{
			return this.m_VirtualMirrorBodyPartToTrayTypeDictionary;
		}
	}

	protected override Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> DaisyBodyPartToTrayTypeDictionary
	{
		get
		{
			return this.m_VirtualMirrorBodyPartToTrayTypeDictionary;
		}
	}

	protected override Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> NikkiBodyPartToTrayTypeDictionary
	{
		get
		{
			return this.m_VirtualMirrorBodyPartToTrayTypeDictionary;
		}
	}

	protected override Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> ReneeBodyPartToTrayTypeDictionary
	{
		get
		{
			return this.m_VirtualMirrorBodyPartToTrayTypeDictionary;
		}
	}

	protected override Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> SkipperBodyPartToTrayTypeDictionary
	{
		get
		{
			return this.m_VirtualMirrorBodyPartToTrayTypeDictionary;
		}
	}

	protected override Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> StacieBodyPartToTrayTypeDictionary
	{
		get
		{
			return this.m_VirtualMirrorBodyPartToTrayTypeDictionary;
		}
	}

	protected override Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> TeresaBodyPartToTrayTypeDictionary
	{
		get
		{
			return this.m_VirtualMirrorBodyPartToTrayTypeDictionary;
		}
	}

	/// <summary>
	/// Fills the readonly lookup tables once per instance; the Tray fields stay unset here and are
	/// only used later by Initialize and the methods after it.
	/// </summary>
	public VirtualMirrorTrayHandler()
	{
		// HAIR and HAT both resolve to the hat tray, so tapping a hair item highlights and swaps
		// within the same tray as hats.
		this.m_VirtualMirrorBodyPartToTrayTypeDictionary = new Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
		{
			{
				GameEnums.eCharacterCustomizationBodyParts.TOP,
				GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY
			},
			{
				GameEnums.eCharacterCustomizationBodyParts.BOTTOM,
				GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY
			},
			{
				GameEnums.eCharacterCustomizationBodyParts.SHOES,
				GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY
			},
			{
				GameEnums.eCharacterCustomizationBodyParts.GLASSES,
				GameEnums.eTrayType.VIRTUAL_MIRROR_ACCESSORIES_TRAY
			},
			{
				GameEnums.eCharacterCustomizationBodyParts.HAT,
				GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY
			},
			{
				GameEnums.eCharacterCustomizationBodyParts.HAIR,
				GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY
			}
		};
		// Same keys as the default map, so a body part found in one map is also found in the
		// other.
		this.m_VirtualMirrorKenBodyPartToTrayTypeDictionary = new Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType>
		{
			{
				GameEnums.eCharacterCustomizationBodyParts.TOP,
				GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY
			},
			{
				GameEnums.eCharacterCustomizationBodyParts.BOTTOM,
				GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY
			},
			{
				GameEnums.eCharacterCustomizationBodyParts.SHOES,
				GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY
			},
			{
				GameEnums.eCharacterCustomizationBodyParts.GLASSES,
				GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_ACCESSORIES_TRAY
			},
			{
				GameEnums.eCharacterCustomizationBodyParts.HAT,
				GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY
			},
			{
				GameEnums.eCharacterCustomizationBodyParts.HAIR,
				GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY
			}
		};
		// Ken gets his own hat data class, and every other listed character gets a separate
		// CharacterHatsTrayData instance; a character missing here makes the indexer in
		// InitializeTrays throw KeyNotFoundException.
		this.HatsTrayDataDictionary = new Dictionary<GameEnums.eCharacters, TrayData>
		{
			{
				GameEnums.eCharacters.RALVOVIK,
				new CharacterHatsTrayData()
			},
			{
				GameEnums.eCharacters.KEN,
				new KenCharacterHatsTrayData()
			},
			{
				GameEnums.eCharacters.NIKKI,
				new CharacterHatsTrayData()
			},
			{
				GameEnums.eCharacters.TERESA,
				new CharacterHatsTrayData()
			},
			{
				GameEnums.eCharacters.SKIPPER,
				new CharacterHatsTrayData()
			},
			{
				GameEnums.eCharacters.RENEE,
				new CharacterHatsTrayData()
			},
			{
				GameEnums.eCharacters.DAISY,
				new CharacterHatsTrayData()
			},
			{
				GameEnums.eCharacters.CHELSEA,
				new CharacterHatsTrayData()
			},
			{
				GameEnums.eCharacters.STACIE,
				new CharacterHatsTrayData()
			}
		};
		// Tops are the only category split three ways: Ken, Chelsea and Stacie use the children's
		// set, and everyone else uses the Ralvovik set.
		this.TopsTrayDataDictionary = new Dictionary<GameEnums.eCharacters, TrayData>
		{
			{
				GameEnums.eCharacters.RALVOVIK,
				new RalvovikTopsTrayData()
			},
			{
				GameEnums.eCharacters.KEN,
				new KenTopsTrayData()
			},
			{
				GameEnums.eCharacters.NIKKI,
				new RalvovikTopsTrayData()
			},
			{
				GameEnums.eCharacters.TERESA,
				new RalvovikTopsTrayData()
			},
			{
				GameEnums.eCharacters.SKIPPER,
				new RalvovikTopsTrayData()
			},
			{
				GameEnums.eCharacters.RENEE,
				new RalvovikTopsTrayData()
			},
			{
				GameEnums.eCharacters.DAISY,
				new RalvovikTopsTrayData()
			},
			{
				GameEnums.eCharacters.CHELSEA,
				new ChildrenTopsTrayData()
			},
			{
				GameEnums.eCharacters.STACIE,
				new ChildrenTopsTrayData()
			}
		};
		// Bottoms differ only for Ken; every other character, children included, lists the
		// Ralvovik bottoms.
		this.BottomsTrayDataDictionary = new Dictionary<GameEnums.eCharacters, TrayData>
		{
			{
				GameEnums.eCharacters.RALVOVIK,
				new RalvovikBottomsTrayData()
			},
			{
				GameEnums.eCharacters.KEN,
				new KenBottomsTrayData()
			},
			{
				GameEnums.eCharacters.NIKKI,
				new RalvovikBottomsTrayData()
			},
			{
				GameEnums.eCharacters.TERESA,
				new RalvovikBottomsTrayData()
			},
			{
				GameEnums.eCharacters.SKIPPER,
				new RalvovikBottomsTrayData()
			},
			{
				GameEnums.eCharacters.RENEE,
				new RalvovikBottomsTrayData()
			},
			{
				GameEnums.eCharacters.DAISY,
				new RalvovikBottomsTrayData()
			},
			{
				GameEnums.eCharacters.CHELSEA,
				new RalvovikBottomsTrayData()
			},
			{
				GameEnums.eCharacters.STACIE,
				new RalvovikBottomsTrayData()
			}
		};
		// Shoes follow the same split as bottoms: Ken alone has his own data.
		this.ShoesTrayDataDictionary = new Dictionary<GameEnums.eCharacters, TrayData>
		{
			{
				GameEnums.eCharacters.RALVOVIK,
				new RalvovikShoesTrayData()
			},
			{
				GameEnums.eCharacters.KEN,
				new KenShoesTrayData()
			},
			{
				GameEnums.eCharacters.NIKKI,
				new RalvovikShoesTrayData()
			},
			{
				GameEnums.eCharacters.TERESA,
				new RalvovikShoesTrayData()
			},
			{
				GameEnums.eCharacters.SKIPPER,
				new RalvovikShoesTrayData()
			},
			{
				GameEnums.eCharacters.RENEE,
				new RalvovikShoesTrayData()
			},
			{
				GameEnums.eCharacters.DAISY,
				new RalvovikShoesTrayData()
			},
			{
				GameEnums.eCharacters.CHELSEA,
				new RalvovikShoesTrayData()
			},
			{
				GameEnums.eCharacters.STACIE,
				new RalvovikShoesTrayData()
			}
		};
	}

	/// <summary>
	/// The order matters: InitializeTrays reads the character through m_CharacterController, so the
	/// controller is stored first, and the selected-item dictionary is built only after the trays
	/// have their data.
	/// </summary>
	public override void Initialize(BaseVirtualRoomCharacterController characterController)
	{
		base.Initialize(characterController);
		this.m_CharacterController = characterController;
		this.InitializeTrays();
		this.InitializeSelectedItemsDictionary();
		AudioManager.Instance.PlaySFX("BDH_MC_TrayIN", false, 0f, 1f);
		// A popup created during an earlier session is hidden so it does not remain on screen when
		// the mirror opens again.
		if (this.m_UpsellPopup != null)
		{
			this.m_UpsellPopup.Hide();
		}
	}

	/// <summary>
	/// Shows the four serialized trays directly, without going through m_TrayDictionary.
	/// </summary>
	public override void ShowPanels()
	{
		base.ShowPanels();
		this.m_HatsTray.Show(false, true);
		this.m_TopsTray.Show(false, true);
		this.m_BottomsTray.Show(false, true);
		this.m_ShoesTray.Show(false, true);
	}

	/// <summary>
	/// Both the Ken and the non-Ken tray type resolve to the same Tray, and an unknown tray type is
	/// ignored without error.
	/// </summary>
	public override void ShowPanel(GameEnums.eTrayType trayType)
	{
		Tray tray;
		if (this.m_TrayDictionary.TryGetValue(trayType, out tray))
		{
			tray.Show(false, true);
		}
	}

	public override void HidePanels()
	{
		base.HidePanels();
		this.m_HatsTray.Hide(false, true);
		this.m_TopsTray.Hide(false, true);
		this.m_BottomsTray.Hide(false, true);
		this.m_ShoesTray.Hide(false, true);
	}

	/// <summary>
	/// Mirrors ShowPanel: a type not in m_TrayDictionary is skipped.
	/// </summary>
	public override void HidePanel(GameEnums.eTrayType trayType)
	{
		Tray tray;
		if (this.m_TrayDictionary.TryGetValue(trayType, out tray))
		{
			tray.Hide(false, true);
		}
	}

	/// <summary>
	/// The candidate lists stay null until RandomizeClothing has run once, so each one is checked
	/// before it is cleared.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (this.m_TempPossibleHats != null)
		{
			this.m_TempPossibleHats.Clear();
		}
		if (this.m_TempPossibleTops != null)
		{
			this.m_TempPossibleTops.Clear();
		}
		if (this.m_TempPossibleBottoms != null)
		{
			this.m_TempPossibleBottoms.Clear();
		}
		if (this.m_TempPossibleShoes != null)
		{
			this.m_TempPossibleShoes.Clear();
		}
	}

	/// <summary>
	/// Returns early if any tray is not assigned, because every step after it uses all four trays.
	/// </summary>
	protected override void ResetVirtualMirrorTray()
	{
		base.ResetVirtualMirrorTray();
		if (this.m_HatsTray == null || this.m_TopsTray == null || this.m_BottomsTray == null || this.m_ShoesTray == null)
		{
			return;
		}
		// The selected-item dictionary is rebuilt before the trays reinitialize, and the icons are
		// refreshed last so they match the new selection.
		this.DestroySelectedItemDictionary();
		this.InitializeSelectedItemsDictionary();
		this.m_HatsTray.ReinitializeTray();
		this.m_TopsTray.ReinitializeTray();
		this.m_BottomsTray.ReinitializeTray();
		this.m_ShoesTray.ReinitializeTray();
		this.UpdateSelectedItemIcons();
	}

	/// <summary>
	/// Rebuilds only when subscriptions are on and active, since that can unlock items across every
	/// tray at once; other purchases leave the trays as they are.
	/// </summary>
	protected override void PurchaseSucceeded(StoreProduct storeProduct)
	{
		base.PurchaseSucceeded(storeProduct);
		if (BDHPackAvailability.SubscriptionEnabled && SingletonComponent<SubscriptionManager>.Instance.IsSubscriptionActive)
		{
			this.m_HatsTray.ReinitializeTray();
			this.m_TopsTray.ReinitializeTray();
			this.m_BottomsTray.ReinitializeTray();
			this.m_ShoesTray.ReinitializeTray();
			// The old dictionary is emptied and released, and then
			// InitializeSelectedItemsDictionary assigns a fresh one.
			this.m_SelectedItemDictionary.Clear();
			this.m_SelectedItemDictionary = null;
			this.InitializeSelectedItemsDictionary();
		}
	}

	/// <summary>
	/// Builds per-tray lists of unlocked items, asks WearRandomClothing for an index into each
	/// list, then scrolls each tray to the chosen item; a negative index means nothing was chosen
	/// and no scroll happens.
	/// </summary>
	protected override void RandomizeClothing()
	{
		base.RandomizeClothing();
		// The candidate lists are kept in fields because the indices returned below point into
		// these filtered lists, not into the full tray data.
		this.m_TempPossibleHats = (from w in this.m_HatsTray.TrayData.GetDataList()
		where this.IsPackUnlockedForItem(w.WinnableObjectName)
		select w).ToList<WinnableObject>();
		this.m_TempPossibleTops = (from w in this.m_TopsTray.TrayData.GetDataList()
		where this.IsPackUnlockedForItem(w.WinnableObjectName)
		select w).ToList<WinnableObject>();
		this.m_TempPossibleBottoms = (from w in this.m_BottomsTray.TrayData.GetDataList()
		where this.IsPackUnlockedForItem(w.WinnableObjectName)
		select w).ToList<WinnableObject>();
		this.m_TempPossibleShoes = (from w in this.m_ShoesTray.TrayData.GetDataList()
		where this.IsPackUnlockedForItem(w.WinnableObjectName)
		select w).ToList<WinnableObject>();
		// The top is worn before the bottom because its out flag decides whether a bottom is
		// picked at all; if the top covers the bottom, bottomIndex stays -1.
		bool topCoversBottom = false;
		int hatIndex = this.WearRandomClothing(this.m_HatsTray, this.m_TempPossibleHats, false);
		int topIndex = this.WearRandomClothing(this.m_TopsTray, this.m_TempPossibleTops, out topCoversBottom, false);
		int shoesIndex = this.WearRandomClothing(this.m_ShoesTray, this.m_TempPossibleShoes, false);
		int bottomIndex = -1;
		if (!topCoversBottom)
		{
			bottomIndex = this.WearRandomClothing(this.m_BottomsTray, this.m_TempPossibleBottoms, false);
		}
		// FirstItemAtBegin is turned off only for the duration of the snap and then restored.
		// Unlike the other trays, bottoms snap without a size check.
		if (!topCoversBottom && bottomIndex >= 0)
		{
			this.m_BottomsTray.BDHScrollItemController.FirstItemAtBegin = false;
			this.m_BottomsTray.BDHScrollItemController.SnapToItem(this.m_TempPossibleBottoms[bottomIndex].WinnableObjectName);
			this.m_BottomsTray.BDHScrollItemController.FirstItemAtBegin = true;
		}
		// Hats, tops and shoes snap only when the full tray list, locked items included, has more
		// entries than m_MaxTrayItemsBeforeSnap; for example, with a limit of 5, a tray of 4 items
		// does not scroll.
		this.m_HatsTray.BDHScrollItemController.FirstItemAtBegin = false;
		this.m_TopsTray.BDHScrollItemController.FirstItemAtBegin = false;
		this.m_ShoesTray.BDHScrollItemController.FirstItemAtBegin = false;
		if (hatIndex >= 0 && this.m_HatsTray.TrayData.GetDataList().Count > this.m_MaxTrayItemsBeforeSnap)
		{
			this.m_HatsTray.BDHScrollItemController.SnapToItem(this.m_TempPossibleHats[hatIndex].WinnableObjectName);
		}
		if (topIndex >= 0 && this.m_TopsTray.TrayData.GetDataList().Count > this.m_MaxTrayItemsBeforeSnap)
		{
			this.m_TopsTray.BDHScrollItemController.SnapToItem(this.m_TempPossibleTops[topIndex].WinnableObjectName);
		}
		if (shoesIndex >= 0 && this.m_ShoesTray.TrayData.GetDataList().Count > this.m_MaxTrayItemsBeforeSnap)
		{
			this.m_ShoesTray.BDHScrollItemController.SnapToItem(this.m_TempPossibleShoes[shoesIndex].WinnableObjectName);
		}
		this.m_HatsTray.BDHScrollItemController.FirstItemAtBegin = true;
		this.m_TopsTray.BDHScrollItemController.FirstItemAtBegin = true;
		this.m_ShoesTray.BDHScrollItemController.FirstItemAtBegin = true;
		// The spin and the sound play once for the whole outfit, after every tray has been
		// updated.
		this.m_CharacterController.Do720Spin(false);
		AudioManager.Instance.PlaySFX("BDH_MC_ItemON", false, 0f, 1f);
	}

	/// <summary>
	/// Connects tray types to trays, gives each tray the current character's data and subscribes to
	/// taps.
	/// </summary>
	private void InitializeTrays()
	{
		// Each Ken tray type points to the same Tray object as its non-Ken counterpart, so lookups
		// work whichever body-part map is active.
		this.m_TrayDictionary = new Dictionary<GameEnums.eTrayType, Tray>
		{
			{
				GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY,
				this.m_HatsTray
			},
			{
				GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY,
				this.m_TopsTray
			},
			{
				GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY,
				this.m_BottomsTray
			},
			{
				GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY,
				this.m_ShoesTray
			},
			{
				GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY,
				this.m_HatsTray
			},
			{
				GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY,
				this.m_TopsTray
			},
			{
				GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY,
				this.m_BottomsTray
			},
			{
				GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY,
				this.m_ShoesTray
			}
		};
		// The character's name selects the entry in each data table; if the character has no
		// entry, the indexer throws here.
		GameEnums.eCharacters characterName = this.m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterName;
		this.m_HatsTray.TrayData = this.HatsTrayDataDictionary[characterName];
		this.m_TopsTray.TrayData = this.TopsTrayDataDictionary[characterName];
		this.m_BottomsTray.TrayData = this.BottomsTrayDataDictionary[characterName];
		this.m_ShoesTray.TrayData = this.ShoesTrayDataDictionary[characterName];
		// The same handler serves all four trays; it tells them apart by the tray type stored in
		// the tapped item's data.
		this.m_HatsTray.BDHScrollItemController.AddOnItemContainerTappedAction(new System.Action<BDHItemContainer, string>(this.OnTrayItemTapped));
		this.m_TopsTray.BDHScrollItemController.AddOnItemContainerTappedAction(new System.Action<BDHItemContainer, string>(this.OnTrayItemTapped));
		this.m_BottomsTray.BDHScrollItemController.AddOnItemContainerTappedAction(new System.Action<BDHItemContainer, string>(this.OnTrayItemTapped));
		this.m_ShoesTray.BDHScrollItemController.AddOnItemContainerTappedAction(new System.Action<BDHItemContainer, string>(this.OnTrayItemTapped));
	}

	/// <summary>
	/// Always starts a new dictionary and then populates every Ken and non-Ken tray type, all eight
	/// of them.
	/// </summary>
	private void InitializeSelectedItemsDictionary()
	{
		this.m_SelectedItemDictionary = new Dictionary<GameEnums.eTrayType, List<BaseVirtualTrayHandler.SelectedItem>>();
		this.PopulateItemDictionary(GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY, null, false, true);
		this.PopulateItemDictionary(GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY, null, false, true);
		this.PopulateItemDictionary(GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY, null, false, true);
		this.PopulateItemDictionary(GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY, null, false, true);
		this.PopulateItemDictionary(GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY, null, false, true);
		this.PopulateItemDictionary(GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY, null, false, true);
		this.PopulateItemDictionary(GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY, null, false, true);
		this.PopulateItemDictionary(GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY, null, false, true);
	}

	/// <summary>
	/// Logs the tap, then either toggles the item on the character or opens the store when its pack
	/// is locked.
	/// </summary>
	private void OnTrayItemTapped(BDHItemContainer tappedItemContainer, string itemId)
	{
		// Expects the container's data item to be a BDHScrollDataItem; its TrayData supplies both
		// the tray type and the prefab path.
		BDHScrollDataItem scrollDataItem = tappedItemContainer.ScrollDataItem as BDHScrollDataItem;
		switch (scrollDataItem.TrayData.GetTrayType())
		{
		// Hat taps, Ken's included, are logged as accessory selections; other trays log by
		// category, and Ken and non-Ken trays share the same event.
		case GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_TRAY:
		case GameEnums.eTrayType.VIRTUAL_MIRROR_HAT_KEN_TRAY:
			Telemetry.VirtualCloset_Accessory_Selected(GenericFunctions.StripInteractiveObjectFromString(scrollDataItem.ItemId));
			break;
		case GameEnums.eTrayType.VIRTUAL_MIRROR_TOPS_TRAY:
			Telemetry.VirtualCloset_Top_Selected(GenericFunctions.StripInteractiveObjectFromString(scrollDataItem.ItemId));
			break;
		case GameEnums.eTrayType.VIRTUAL_MIRROR_BOTTOMS_TRAY:
			Telemetry.VirtualCloset_Bottom_Selected(GenericFunctions.StripInteractiveObjectFromString(scrollDataItem.ItemId));
			break;
		case GameEnums.eTrayType.VIRTUAL_MIRROR_SHOES_TRAY:
			Telemetry.VirtualCloset_Shoe_Selected(GenericFunctions.StripInteractiveObjectFromString(scrollDataItem.ItemId));
			break;
		case GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_TOPS_TRAY:
			Telemetry.VirtualCloset_Top_Selected(GenericFunctions.StripInteractiveObjectFromString(scrollDataItem.ItemId));
			break;
		case GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_BOTTOMS_TRAY:
			Telemetry.VirtualCloset_Bottom_Selected(GenericFunctions.StripInteractiveObjectFromString(scrollDataItem.ItemId));
			break;
		case GameEnums.eTrayType.VIRTUAL_MIRROR_KEN_SHOES_TRAY:
			Telemetry.VirtualCloset_Shoe_Selected(GenericFunctions.StripInteractiveObjectFromString(scrollDataItem.ItemId));
			break;
		}
		if (this.IsPackUnlockedForItem(itemId))
		{
			string path = scrollDataItem.TrayData.GetPrefabPath();
			// A new object is loaded and initialized for every tap, even when the item is already
			// worn, because its customization component is needed to compare and to highlight.
			InteractiveObject interactiveObject = HouseItemLoader.LoadInteractiveObject(tappedItemContainer.m_ItemId, path, false);
			interactiveObject.Initialize();
			CharacterCustomizations characterCustomizations = this.m_CharacterController.Character.GetInteractiveComponent<CharacterComponent>().CharacterCustomizations;
			// GetCurrentBodyTrayType chooses between the Ken and the non-Ken map, and each body
			// part the item covers refreshes highlights in the tray for that part; a body part
			// missing from the map would throw at the indexer.
			Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> currentBodyTrayType = this.GetCurrentBodyTrayType();
			foreach (GameEnums.eCharacterCustomizationBodyParts key in interactiveObject.GetInteractiveComponent<CharacterCustomizationComponent>().BodyParts)
			{
				this.UpdateHighlightedItems(interactiveObject, currentBodyTrayType[key], characterCustomizations);
			}
			CharacterCustomizationComponent interactiveComponent = interactiveObject.GetInteractiveComponent<CharacterCustomizationComponent>();
			if (characterCustomizations != null && interactiveComponent != null)
			{
				// Tapping an item that is already worn takes it off, and the newly loaded copy is
				// then destroyed because nothing uses it; otherwise the item replaces whatever
				// occupies its slot.
				if (characterCustomizations.IsWearingCustomization(interactiveComponent))
				{
					this.m_CharacterController.RemoveClothingPiece(interactiveObject, scrollDataItem.TrayData.GetTrayType());
					interactiveObject.StartDestruction(true);
				}
				else
				{
					this.m_CharacterController.SwapClothingPiece(interactiveObject, scrollDataItem.TrayData.GetTrayType());
				}
			}
			// Icons are refreshed even if the customization check was skipped, so the tray stays
			// in line with the character.
			this.UpdateSelectedItemIcons();
			AudioManager.Instance.PlaySFX("BDH_MC_ItemON", false, 0f, 1f);
			return;
		}
		// Only reached for locked items, since the unlocked branch returns first.
		this.OpenStoreForItem(itemId);
	}

	/// <summary>
	/// Prefers the upsell popup; if its prefab cannot be loaded, it falls back to the largest store
	/// pack that contains the item, and failing that to the general store.
	/// </summary>
	private void OpenStoreForItem(string itemId)
	{
		Telemetry.Upsell_VirtualMirror_Human_PopupOpened(itemId);
		// Pending touches are cancelled so the tap that opened the popup does not carry into it.
		SingletonComponent<TouchManager>.Instance.CancelAllTouches();
		// The popup is created lazily the first time it is needed, under the anchor at local
		// origin, and is reused on later taps.
		if (this.m_UpsellPopup == null)
		{
			GenericPopupObject original = Resources.Load<GenericPopupObject>("Prefabs/UI/HumanVirtualMirrorPopup");
			if (original != null)
			{
				this.m_UpsellPopup = Object.Instantiate<GenericPopupObject>(original, this.m_UpsellPopupAnchor);
				this.m_UpsellPopup.transform.localPosition = Vector3.zero;
			}
		}
		if (this.m_UpsellPopup != null)
		{
			this.m_UpsellPopup.Init(itemId);
			return;
		}
		// An empty or null pack name means no pack was found, so the general store opens instead.
		string biggestPackIncludingItem = ApplicationServices.Instance.StoreService.GetBiggestPackIncludingItem(itemId, false, true);
		if (!string.IsNullOrEmpty(biggestPackIncludingItem))
		{
			// Telemetry is sent only when the pack definition also knows the item; the store opens
			// to the pack either way.
			Pack packForItem = Singleton<PackDefinition>.Instance.GetPackForItem(itemId, false);
			if (packForItem != null)
			{
				Telemetry.Store_Tapped_Clothing(packForItem.Name);
				Telemetry.Store_Opened("CLOTHING_UPSELL");
			}
			ApplicationServices.Instance.StoreService.OpenStoreToPack(biggestPackIncludingItem, biggestPackIncludingItem, StoreService.eStoreForcedPopupType.POPUP, null);
			return;
		}
		ApplicationServices.Instance.StoreService.OpenStore(null, StoreService.eStoreForcedPopupType.POPUP, null);
	}

	private const float SELECTED_ICON_OFFSET_Z = 0.1f;

	private const float SCROLL_TO_VELOCITY = 2750f;

	private const string UPSELL_POPUP_BANNER_PREFAB = "Prefabs/UI/HumanVirtualMirrorPopup";

	/// <summary>
	/// Used by every character except Ken through the overrides at the top of the class.
	/// </summary>
	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_VirtualMirrorBodyPartToTrayTypeDictionary;

	protected readonly Dictionary<GameEnums.eCharacterCustomizationBodyParts, GameEnums.eTrayType> m_VirtualMirrorKenBodyPartToTrayTypeDictionary;

	/// <summary>
	/// Candidate lists from the last RandomizeClothing call; they hold only items whose pack is
	/// unlocked and are cleared in OnDestroy.
	/// </summary>
	protected List<WinnableObject> m_TempPossibleHats;

	protected List<WinnableObject> m_TempPossibleTops;

	protected List<WinnableObject> m_TempPossibleBottoms;

	protected List<WinnableObject> m_TempPossibleShoes;

	/// <summary>
	/// Per-character data tables that are filled in the constructor and read once in
	/// InitializeTrays.
	/// </summary>
	private readonly Dictionary<GameEnums.eCharacters, TrayData> HatsTrayDataDictionary;

	private readonly Dictionary<GameEnums.eCharacters, TrayData> TopsTrayDataDictionary;

	private readonly Dictionary<GameEnums.eCharacters, TrayData> BottomsTrayDataDictionary;

	private readonly Dictionary<GameEnums.eCharacters, TrayData> ShoesTrayDataDictionary;

	/// <summary>
	/// The four trays are assigned in the inspector and shared by the Ken and non-Ken tray types.
	/// </summary>
	[SerializeField]
	protected Tray m_HatsTray;

	[SerializeField]
	protected Tray m_TopsTray;

	[SerializeField]
	protected Tray m_BottomsTray;

	[SerializeField]
	protected Tray m_ShoesTray;

	/// <summary>
	/// Parent transform for the upsell popup, which OpenStoreForItem instantiates on demand.
	/// </summary>
	[Header("Upsell Popup")]
	[SerializeField]
	protected Transform m_UpsellPopupAnchor;

	/// <summary>
	/// Stays null until the first locked-item tap loads the popup prefab.
	/// </summary>
	protected GenericPopupObject m_UpsellPopup;
}
