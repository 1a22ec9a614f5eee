/*
 * Turns each named game event into one call to LandanoTelemetry.LogEvent. Every public method
 * passes a fixed event name to LogCustomEvent and, where it has arguments, alternating parameter
 * names and values, which LogCustomEvent pairs into a new dictionary on each call. The methods
 * keep no state between calls and need no set-up or call order. Event names and parameter names
 * are literal strings here, so changing either changes the data passed to LogEvent under that
 * event.
 */
using System.Collections.Generic;
using TelraTia.Telemetry;

/// <summary>
/// The upsell, cellphone and VIP reward events the game logs. Like the other Telemetry events,
/// each carries "custom" = "True" beside its own string parameters.
/// </summary>
public static partial class Telemetry
{
    /// <summary>
    /// Logs the event with the given parameter name and value pairs.
    /// </summary>
    private static void LogCustomEvent(string eventName, params string[] keysAndValues)
    {
        // A fresh dictionary on each call, so one event's parameters never carry into the next.
        Dictionary<string, string> eventData = new Dictionary<string, string>();
        // Reads the arguments two at a time, as name then value; the bound i + 1 < Length drops a
        // trailing name that has no value, so ("item", "hat", "date") yields only item = hat, and
        // with no arguments the loop does not run.
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
        {
            // Assigning through the indexer lets a repeated name keep its last value instead of
            // throwing, as Add would; a null name still throws ArgumentNullException.
            eventData[keysAndValues[i]] = keysAndValues[i + 1];
        }
        // Set after the loop, so a caller-supplied "custom" pair is always overwritten with
        // "True".
        eventData["custom"] = "True";
        // Example: DailyReward_VIP_Claimed("hat", "d") arrives here with item = hat, date = d and
        // custom = True.
        LandanoTelemetry.LogEvent(eventName, eventData, false);
    }

    /// <summary>
    /// The four cellphone clicks carry no parameters, so their dictionaries hold only the custom
    /// flag.
    /// </summary>
    public static void Cellphone_Cleanup_Main_Clicked() { LogCustomEvent("Cellphone.Cleanup.Main.Clicked"); }
    public static void Cellphone_Customization_Main_Clicked() { LogCustomEvent("Cellphone.Customization.Main.Clicked"); }
    public static void Cellphone_Decorations_Main_Clicked() { LogCustomEvent("Cellphone.Decorations.Main.Clicked"); }
    public static void Cellphone_Restock_Main_Clicked() { LogCustomEvent("Cellphone.Restock.Main.Clicked"); }

    /// <summary>
    /// The item and date strings pass through unchanged, so their format is whatever the caller
    /// gives them.
    /// </summary>
    public static void DailyReward_VIP_Displayed(string item, string date) { LogCustomEvent("DailyReward.VIP.Displayed", "item", item, "date", date); }
    public static void DailyReward_VIP_Claimed(string item, string date) { LogCustomEvent("DailyReward.VIP.Claimed", "item", item, "date", date); }
    /// <summary>
    /// Here the date comes before the plant, both in the signature and in the pairs; both are
    /// strings, so the compiler cannot catch swapped arguments.
    /// </summary>
    public static void HarvestFestival_VIP_Displayed(string date, string plant) { LogCustomEvent("HarvestFestival.VIP.Displayed", "date", date, "plant", plant); }
    public static void HarvestFestival_VIP_Claimed(string date, string plant) { LogCustomEvent("HarvestFestival.VIP.Claimed", "date", date, "plant", plant); }

    /// <summary>
    /// Only the popup opening carries no item; the other character upsell steps log the item name.
    /// </summary>
    public static void Upsell_Character_PopupOpened() { LogCustomEvent("Upsell.Character.PopupOpened"); }
    public static void Upsell_Character_PopupClosed(string item) { LogCustomEvent("Upsell.Character.PopupClosed", "item", item); }
    public static void Upsell_Character_StoreOpened(string item) { LogCustomEvent("Upsell.Character.StoreOpened", "item", item); }
    public static void Upsell_Character_Success(string item) { LogCustomEvent("Upsell.Character.Success", "item", item); }
    public static void Upsell_Character_Failed(string item) { LogCustomEvent("Upsell.Character.Failed", "item", item); }

    /// <summary>
    /// The customization, garden tool, pool deck, seed and pet upsell steps all log no parameters.
    /// </summary>
    public static void Upsell_Customization_Viewed() { LogCustomEvent("Upsell.Customization.Viewed"); }
    public static void Upsell_Customization_StoreOpened() { LogCustomEvent("Upsell.Customization.StoreOpened"); }
    public static void Upsell_Customization_Success() { LogCustomEvent("Upsell.Customization.Success"); }
    public static void Upsell_Customization_Failed() { LogCustomEvent("Upsell.Customization.Failed"); }

    /// <summary>
    /// Daily reward upsells log item and date on every step, and name their purchase step Converted
    /// where other flows use Success.
    /// </summary>
    public static void Upsell_DailyReward_PopupOpened(string item, string date) { LogCustomEvent("Upsell.DailyReward.PopupOpened", "item", item, "date", date); }
    public static void Upsell_DailyReward_PopupClosed(string item, string date) { LogCustomEvent("Upsell.DailyReward.PopupClosed", "item", item, "date", date); }
    public static void Upsell_DailyReward_StoreOpened(string item, string date) { LogCustomEvent("Upsell.DailyReward.StoreOpened", "item", item, "date", date); }
    public static void Upsell_DailyReward_Converted(string item, string date) { LogCustomEvent("Upsell.DailyReward.Converted", "item", item, "date", date); }
    public static void Upsell_DailyReward_Failed(string item, string date) { LogCustomEvent("Upsell.DailyReward.Failed", "item", item, "date", date); }

    /// <summary>
    /// Easter event upsells log only the date.
    /// </summary>
    public static void Upsell_EasterEvent_PopupOpened(string date) { LogCustomEvent("Upsell.EasterEvent.PopupOpened", "date", date); }
    public static void Upsell_EasterEvent_PopupClosed(string date) { LogCustomEvent("Upsell.EasterEvent.PopupClosed", "date", date); }
    public static void Upsell_EasterEvent_StoreOpened(string date) { LogCustomEvent("Upsell.EasterEvent.StoreOpened", "date", date); }
    public static void Upsell_EasterEvent_Converted(string date) { LogCustomEvent("Upsell.EasterEvent.Converted", "date", date); }
    public static void Upsell_EasterEvent_Failed(string date) { LogCustomEvent("Upsell.EasterEvent.Failed", "date", date); }

    public static void Upsell_GardenTools_Viewed() { LogCustomEvent("Upsell.GardenTools.Viewed"); }
    public static void Upsell_GardenTools_StoreOpened() { LogCustomEvent("Upsell.GardenTools.StoreOpened"); }
    public static void Upsell_GardenTools_Converted() { LogCustomEvent("Upsell.GardenTools.Converted"); }
    public static void Upsell_GardenTools_Failed() { LogCustomEvent("Upsell.GardenTools.Failed"); }

    /// <summary>
    /// Gift and main menu upsells log only the date on each step.
    /// </summary>
    public static void Upsell_Gift_Viewed(string date) { LogCustomEvent("Upsell.Gift.Viewed", "date", date); }
    public static void Upsell_Gift_StoreOpened(string date) { LogCustomEvent("Upsell.Gift.StoreOpened", "date", date); }
    public static void Upsell_Gift_Success(string date) { LogCustomEvent("Upsell.Gift.Success", "date", date); }
    public static void Upsell_Gift_Failed(string date) { LogCustomEvent("Upsell.Gift.Failed", "date", date); }

    public static void Upsell_MainMenu_Viewed(string date) { LogCustomEvent("Upsell.MainMenu.Viewed", "date", date); }
    public static void Upsell_MainMenu_StoreOpened(string date) { LogCustomEvent("Upsell.MainMenu.StoreOpened", "date", date); }
    public static void Upsell_MainMenu_Success(string date) { LogCustomEvent("Upsell.MainMenu.Success", "date", date); }
    public static void Upsell_MainMenu_Failed(string date) { LogCustomEvent("Upsell.MainMenu.Failed", "date", date); }

    public static void Upsell_PoolDeck_Viewed() { LogCustomEvent("Upsell.PoolDeck.Viewed"); }
    public static void Upsell_PoolDeck_StoreOpened() { LogCustomEvent("Upsell.PoolDeck.StoreOpened"); }
    public static void Upsell_PoolDeck_Success() { LogCustomEvent("Upsell.PoolDeck.Success"); }
    public static void Upsell_PoolDeck_Failed() { LogCustomEvent("Upsell.PoolDeck.Failed"); }

    public static void Upsell_Seed_Viewed() { LogCustomEvent("Upsell.Seed.Viewed"); }
    public static void Upsell_Seed_StoreOpened() { LogCustomEvent("Upsell.Seed.StoreOpened"); }
    public static void Upsell_Seed_Success() { LogCustomEvent("Upsell.Seed.Success"); }
    public static void Upsell_Seed_Failed() { LogCustomEvent("Upsell.Seed.Failed"); }

    /// <summary>
    /// Viewed and StoreOpened log a "pack" parameter while Success and Failed log "item", so
    /// anything joining these steps must match on different parameter names.
    /// </summary>
    public static void Upsell_Video_Viewed(string pack) { LogCustomEvent("Upsell.Video.Viewed", "pack", pack); }
    public static void Upsell_Video_StoreOpened(string pack) { LogCustomEvent("Upsell.Video.StoreOpened", "pack", pack); }
    public static void Upsell_Video_Success(string item) { LogCustomEvent("Upsell.Video.Success", "item", item); }
    public static void Upsell_Video_Failed(string item) { LogCustomEvent("Upsell.Video.Failed", "item", item); }

    public static void Upsell_VirtualMirror_Pet_PopupClosed() { LogCustomEvent("Upsell.VirtualMirror.Pet.PopupClosed"); }
    public static void Upsell_VirtualMirror_Pet_StoreOpened() { LogCustomEvent("Upsell.VirtualMirror.Pet.StoreOpened"); }
    public static void Upsell_VirtualMirror_Pet_Success() { LogCustomEvent("Upsell.VirtualMirror.Pet.Success"); }
    public static void Upsell_VirtualMirror_Pet_Failed() { LogCustomEvent("Upsell.VirtualMirror.Pet.Failed"); }
}
