/*
 * Drives a scrollable tray of characters: it takes drag and tap events from the item manager,
 * keeps a dictionary entry holding the tray's wish bubble for each character enum value, and shows
 * or clears those bubbles as the tray opens and closes. Initialize must run before Show, because
 * it subscribes the handlers and fills the bubble dictionary from the scroll data. While the tray
 * is not hidden, a half-second timer ticked from Update keeps checking whether slot contents and
 * on-screen characters disagree and, if they do, rebuilds the scroll list and snaps back to the
 * first visible item. When the hide animation ends, the timer stops and every bubble is cleared.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TelraTia.Extensions;

/// <summary>
/// Handles character tray logic like scroll content initialization, animation, wish bubble management.
/// </summary>
public class CharacterTray : Tray
{
    /// <summary>
    /// Seconds between refresh checks; OnRefreshTimeEnded restarts the timer, so this is the
    /// polling interval while the tray is shown.
    /// </summary>
    private const float CHARACTER_TRAY_REFRESH_RATE = 0.5f;
    
    [SerializeField] private CharacterButtonPanel m_CharacterButtonPanel = null;
	[SerializeField] private ScrollData m_ScrollData = null;
    [SerializeField] private CharacterTrayItemManager m_CharacterTrayItemManager = null;
    
    private Timer m_RefreshTimer = null;
    /// <summary>
    /// Character whose new-wish animation waits until the show animation ends; NONE means nothing
    /// is pending.
    /// </summary>
    private GameEnums.eCharacters m_NewWishCharacter = GameEnums.eCharacters.NONE;
    
    /// <summary>
    /// Maps each character to the wish bubble in its tray slot; an entry can be null when no slot
    /// matches, and it is looked up again when needed.
    /// </summary>
    private Dictionary<GameEnums.eCharacters, CharacterTrayWishBubble> m_CharacterWishBubbleDictionary = 
        new Dictionary<GameEnums.eCharacters, CharacterTrayWishBubble>();
    
    /// <summary>
    /// Typed view of the base controller; it is null if the controller is of another type.
    /// </summary>
    public CharacterTrayScrollItemController ScrollItemController
    {
        get { return m_ScrollItemController as CharacterTrayScrollItemController; }
    }

    void Awake()
    {
        // Created in Awake so it exists before Update first ticks it; OnRefreshTimeEnded both
        // handles its end and starts it again.
        m_RefreshTimer = new Timer(CHARACTER_TRAY_REFRESH_RATE, false);
        m_RefreshTimer.IsHandlingPauseManager = true;
        m_RefreshTimer.m_OnDone = OnRefreshTimeEnded;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        // Stopping the timer and dropping its callback keeps OnRefreshTimeEnded from running on a
        // destroyed tray.
        if (m_RefreshTimer != null)
        {
            m_RefreshTimer.Stop();
            m_RefreshTimer.m_OnDone = null;
        }
        
        // Bubbles are hidden and emptied before the dictionary is cleared, because clearing them
        // looks them up through the dictionary.
        ResetWishBubbles();
        m_CharacterWishBubbleDictionary.Clear();
        
        // The tap-spawn handler is removed along with the three drag handlers, matching the four
        // subscriptions made in Initialize.
        if (m_CharacterTrayItemManager != null)	{	m_CharacterTrayItemManager.OnCharacterSpawnedByTapping -= OnRefreshTimeEnded; }
		
		if (m_CharacterTrayItemManager != null)
		{
			m_CharacterTrayItemManager.m_OnItemDraggedOut -= OnItemDraggedOut;
			m_CharacterTrayItemManager.m_OnObjectDraggedOut -= OnItemDraggedOut;
			m_CharacterTrayItemManager.m_OnItemDraggedOver -= OnItemDraggedOver; 
		}
    }

    void Update()
    {
        // The timer only advances while the tray is not hidden, so refresh checks pause with the
        // tray.
        if (!m_IsHidden)	{   m_RefreshTimer.Update();    }
    }

    public override void Initialize()
    {
        base.Initialize();
        
		m_CharacterTrayItemManager.m_OnItemDraggedOut += OnItemDraggedOut;
		m_CharacterTrayItemManager.m_OnObjectDraggedOut += OnItemDraggedOut;
		m_CharacterTrayItemManager.m_OnItemDraggedOver += OnItemDraggedOver;
        m_CharacterTrayItemManager.OnCharacterSpawnedByTapping += OnRefreshTimeEnded;
        
        // Every enum value, NONE included, gets an entry; Add throws on a duplicate key, so this
        // fill expects an empty dictionary.
        Array allCharacterTypes = Enum.GetValues(typeof(GameEnums.eCharacters));
        foreach (GameEnums.eCharacters characterType in allCharacterTypes)
        {
            m_CharacterWishBubbleDictionary.Add(characterType, GetCharacterWishBubble(characterType));
        }
    }

    public override void Show(float duration, bool playSFX = false, bool triggerCallback = true)
    {
        // The component list is refreshed and assigned back to the controller before base.Show, so
        // item offsets are computed from the current items.
        ScrollData refeshSD = m_ScrollItemController.ScrollData;
        refeshSD.RefreshComponentList();
        m_ScrollItemController.ScrollData = refeshSD;
        
        (m_ScrollItemController as CharacterTrayScrollItemController).UpdateItemContainerOffsets();
        base.Show(duration, playSFX, triggerCallback);
        
        // If the character the button panel points at already has a wish, its animation is
        // deferred to OnTrayShown, which runs after the show animation completes.
        if (GameServices.Instance.WishManagerService.CurrentlyWishingCharacters.Contains(m_CharacterButtonPanel.CurrentCharacter))
        {
            m_NewWishCharacter = m_CharacterButtonPanel.CurrentCharacter;
        }
        
        // Bubbles are refilled for every wishing character each time the tray opens, since hiding
        // clears them all.
        AssignAllWishes();
        
        // Lock states are refreshed only for items that have a data holder; null entries and other
        // item types are skipped.
        for (int i = 0; i < m_ScrollData.ComponentList.Count; i++)
        {
            if (m_ScrollData.ComponentList[i] != null)
            {
                CharacterTrayScrollDataItem scrollDataItem = m_ScrollData.ComponentList[i] as CharacterTrayScrollDataItem;
                if (scrollDataItem != null && scrollDataItem.ItemDataHolder != null)
                {
                    scrollDataItem.UpdateLockStatus();
                }
            }
        }
    }

    /// <summary>
    /// Returning false tells the base Tray not to repopulate on Show, since Show here refreshes the
    /// list itself first.
    /// </summary>
    public override bool RepopulateScrollDataOnShow()
    {
        return false;
    }

    /// <summary>
    /// Overridden with an empty body, so calling HidePanel on this tray does nothing.
    /// </summary>
    public override void HidePanel(bool playSFX = false, bool triggerCallback = true)
    {
    }
    
    /// <summary>
    /// Expects every component to be a CharacterTrayScrollDataItem; the cast result is used without
    /// a null check.
    /// </summary>
    public void InitializeCharacterScrollDataItems()
    {
        for (int i = 0; i < m_ScrollData.ComponentList.Count; i++)
        {
            (m_ScrollData.ComponentList[i] as CharacterTrayScrollDataItem).InitializeCharacter();
        }
    }
    
    /// <summary>
    /// Coroutine that runs baseCall only when, after the frame ends, the last dragged object is
    /// missing or is not a character.
    /// </summary>
    private IEnumerator WaitFrame(System.Action baseCall)
    {
        // Need to wait a frame to detect the new dragged interactive object.
        yield return new WaitForEndOfFrame();
        
        InteractiveObject currentDraggedObject = ApplicationServices.Instance.CharactersService.LastObjectDragged;
        if (currentDraggedObject == null || !InteractiveObjectHelper.HasAttribute(currentDraggedObject, GameEnums.eAttributes.CHARACTER))
        {
            if (baseCall != null)	{	baseCall();		}
        }
    }

    /// <summary>
    /// Looks the bubble up again if its cached entry is null, then hides it and clears its wish; a
    /// character with no dictionary entry is left as it is.
    /// </summary>
    public void ClearCharacterWish(GameEnums.eCharacters character)
    {
        CharacterTrayWishBubble wishBubble;
        if (m_CharacterWishBubbleDictionary.TryGetValue(character, out wishBubble) && wishBubble == null)
        {
            wishBubble = GetCharacterWishBubble(character);
            m_CharacterWishBubbleDictionary[character] = wishBubble;
        }
        
        if (wishBubble != null)
        {
            wishBubble.gameObject.SetActive(false);
            wishBubble.Wish = null;
            wishBubble.ForceClearWish();
        }
    }

    /// <summary>
    /// Plays the tray camera's new-wish animation and then shows the bubble; each step does nothing
    /// if what it needs is missing.
    /// </summary>
    public void AssignWishToCharacter(GameEnums.eCharacters character, Wish wish)
    {
        TriggerTrayCharacterAnimation(character);
        TryAssignWishBubbleToCharacter(character, wish);
    }

    /// <summary>
    /// Runs after the base show or hide animation, so the deferred wish animation and the timer
    /// start only once the tray is fully shown.
    /// </summary>
    protected override void OnAnimationComplete(bool isHidden, bool triggerCallback)
    {
        base.OnAnimationComplete(isHidden, triggerCallback);
        
        if (!isHidden)	{	OnTrayShown();	}
		else			{	OnTrayHidden(); }
    }
    
    /// <summary>
    /// Rebuilds the list only when the count below is nonzero, saving the first visible container
    /// beforehand so the view can snap back to it. Also subscribed to the tap-spawn event, so
    /// spawning a character by tapping triggers an immediate check.
    /// </summary>
    protected void OnRefreshTimeEnded()
    {
        if (GetAddedAndRemovedCharacterCount() != 0)
        {
            ScrollDataItem selectedItem = m_CharacterTrayItemManager.GetFirstVisibleContainer();
            
            // Refresh scroll datas' item visibility
            m_ScrollData.RefreshComponentList();
            m_ScrollItemController.ScrollData = m_ScrollData;
            
            // Snap to previously visible item
            if (selectedItem != null)
            {
                m_ScrollItemController.SnapToItem(selectedItem.ItemId);
            }
        }

        // Starting the timer again makes the check repeat; OnTrayHidden stops it, which ends the
        // cycle.
        m_RefreshTimer.Start();
    }
    
    /// <summary>
    /// Gets the count between added and removed characters from the tray.
    /// </summary>
    /// <returns>Count of added and removed characters.</returns>
    protected int GetAddedAndRemovedCharacterCount()
    {
        List<ScrollDataItem> itemsList = (m_ScrollData as CharacterTrayScrollData).InitialScrollDataList;
        int count = 0;
        
        for (int i = 0; i < itemsList.Count; i++)
        {
            ScrollDataItem item = itemsList[i];
            CharacterTrayData characterTrayData = (m_ScrollData as CharacterTrayScrollData).CharacterTrayData;
            GameEnums.eCharacters characterType = CharacterTrayData.GetCharacterTypeWtihItemId(item.ItemId);
            // A slot counts when containsCharacter and characterIsInFrustrum are equal; for
            // example, flag pairs (true,true), (true,false) and (false,false) give a count of 2.
            bool containsCharacter = (itemsList[i].transform.childCount == 0);
            bool characterIsInFrustrum = 
            ApplicationServices.Instance.CharactersService.IsCharacterInFrustrum(characterType);
            
			if (containsCharacter && characterIsInFrustrum)
			{
                count += 1;
			}
			else if (!containsCharacter && !characterIsInFrustrum)
			{
                count += 1;
			}
        }
        
        return count;
    }

    protected override void OnStorePurchaseSucceeded (TelraTia.UnityIAP.Products.StoreProduct product)
    {
        // Only a visible tray updates lock status after a purchase; a hidden tray gets fresh
        // states the next time Show runs.
        if (!m_IsHidden && m_ScrollItemController != null)
        {
            List<ScrollDataItem> scrollDataItemList = m_ScrollItemController.ScrollData.ComponentList;
            for (int i = 0; i < scrollDataItemList.Count; i++)
            {
                CharacterTrayScrollDataItem characterTrayScrollDataItem = scrollDataItemList[i] as CharacterTrayScrollDataItem;
                if (characterTrayScrollDataItem != null)
                {
                    characterTrayScrollDataItem.ItemDataHolder.UpdateLockStatus();
                }
            }
        }
    }

    private void AssignAllWishes()
    {
        // The wish for each character is fetched from the wish service; a null wish leaves that
        // bubble unchanged, because TryAssignWishToWishBubble ignores it.
        List<GameEnums.eCharacters> currentlyWishingCharacters = GameServices.Instance.WishManagerService.CurrentlyWishingCharacters;
        for (int i = 0; i < currentlyWishingCharacters.Count; i++)
        {
            GameEnums.eCharacters characterType = currentlyWishingCharacters[i];
            Wish wish = GameServices.Instance.WishManagerService.GetCharacterWish(characterType);
            TryAssignWishBubbleToCharacter(characterType, wish);
        }
    }
    
    /// <summary>
    /// Walks every enum value, so every cached bubble is hidden and emptied, and null cache entries
    /// are looked up again first.
    /// </summary>
    private void ResetWishBubbles()
    {
        Array allCharacterTypes = Enum.GetValues(typeof(GameEnums.eCharacters));
        foreach (GameEnums.eCharacters characterType in allCharacterTypes)
        {
            ClearCharacterWish(characterType);
        }
    }

    private void OnTrayShown()
    {
        // The service singleton may be absent, so the current tray is only registered when it
        // exists.
        if (!GameServices.IsInstanceNull)
        {
            GameServices.Instance.UIService.TrayHandler.CurrentTray = this;
        }
        
        // Plays the deferred animation once, then clears the marker and the panel's current
        // character so it does not play again on the next show.
        if (m_NewWishCharacter != GameEnums.eCharacters.NONE)
        {
            TriggerTrayCharacterAnimation(m_NewWishCharacter);
            m_NewWishCharacter = GameEnums.eCharacters.NONE;
            m_CharacterButtonPanel.ResetCurrentCharacter();
        }
        
        m_RefreshTimer.Start();
    }

    private void OnTrayHidden()
    {
        m_RefreshTimer.Stop();
        ResetWishBubbles();
    }

    /// <summary>
    /// Both drag-out events land here; the character must have an entry in
    /// CharacterToTelemetryDictionary, or its indexer throws.
    /// </summary>
    private void OnItemDraggedOut(InteractiveObject characterInteractiveObject)
    {
        CharacterComponent character = characterInteractiveObject.GetInteractiveComponent<CharacterComponent>();
        if (character != null)
		{
			GameEnums.eCharacters characterType = character.CharacterName;
			Telemetry.CharacterTray_Character_Selected( System.Enum.GetName(typeof(GameEnums.eCharacters), characterType).EnumToAssetName() );
			CustomTelem.CharacterToTelemetryDictionary[characterType].m_CharacterSelected(); 
		}
    }
    
    /// <summary>
    /// When a character is dragged over a slot, that slot's bubble takes the character's current
    /// wish; if there is no wish, nothing changes.
    /// </summary>
    private void OnItemDraggedOver(InteractiveObject characterInteractiveObject, ItemDataHolder newItemDataHolder)
    {
        CharacterComponent character = characterInteractiveObject.GetInteractiveComponent<CharacterComponent>();
        if (character != null)
        {
            GameEnums.eCharacters characterType = character.CharacterName;
            Wish wish = GameServices.Instance.WishManagerService.GetCharacterWish(characterType);
            
            TryAssignWishToWishBubble(newItemDataHolder.CharacterTrayWishBubble, wish, characterType);
        }
    }
    
    /// <summary>
    /// Refreshes a null cache entry the same way as ClearCharacterWish, then hands off; a missing
    /// bubble or wish is ignored further down.
    /// </summary>
    private void TryAssignWishBubbleToCharacter(GameEnums.eCharacters character, Wish wish)
    {
        CharacterTrayWishBubble wishBubble;
        if (m_CharacterWishBubbleDictionary.TryGetValue(character, out wishBubble) && wishBubble == null)
        {
            wishBubble = GetCharacterWishBubble(character);
            m_CharacterWishBubbleDictionary[character] = wishBubble;
        }
        
        TryAssignWishToWishBubble(wishBubble, wish, character);
    }

    private void TryAssignWishToWishBubble(CharacterTrayWishBubble wishBubble, Wish wish, GameEnums.eCharacters characterType)
    {
        // Both bubble and wish must be present; the old wish is force-cleared before the new one
        // is set and the bubble is activated.
        if (wishBubble != null && wish != null)
        {
            wishBubble.ForceClearWish();
			wishBubble.Wish = wish;
            wishBubble.gameObject.SetActive(true);
            wishBubble.Activate( characterType, false, true );
        }
    }
    
    /// <summary>
    /// Linear search of the initial scroll list for the item whose ItemId equals the character's
    /// object name; returns null when none matches, which callers treat as no bubble.
    /// </summary>
    private CharacterTrayWishBubble GetCharacterWishBubble(GameEnums.eCharacters character)
    {
        CharacterTrayWishBubble wishBubble = null;
        List<ScrollDataItem> dataList = (m_ScrollData as CharacterTrayScrollData).InitialScrollDataList;
        
        for (int i = 0; i < dataList.Count; i++)
        {
            ScrollDataItem dataItem = dataList[i];
            if (dataItem.ItemId == CharacterData.GetCharacterObjectNameFromEnum(character))
            {
                wishBubble = (dataItem as CharacterTrayScrollDataItem).ItemDataHolder.CharacterTrayWishBubble;
                break;
            }
        }
        
        return wishBubble;
    }

    /// <summary>
    /// Only characters with a tray camera and the HUMAN attribute animate; lighting is updated
    /// before the animation plays.
    /// </summary>
    private void TriggerTrayCharacterAnimation(GameEnums.eCharacters character)
    {
        CharacterComponent characterComponent = GameServices.Instance.CharacterAnchorService.CharacterPool.GetCharacterComponent(character);
        if (characterComponent != null && 
            characterComponent.TrayCamera != null && 
            InteractiveObjectHelper.HasAttribute(characterComponent.InteractiveObject, GameEnums.eAttributes.HUMAN))
        {
            GameServices.Instance.CharacterAnchorService.CharacterPool.UpdateLighting(character);
            characterComponent.TrayCamera.PlayNewWishReceivedAnimation();
        }
    }
}
