/*
 * Records analytics events for store, upsell, virtual closet, daily gift and garden actions by
 * building a string-to-string property map and passing it to LandanoTelemetry.LogEvent. Each call
 * creates its own dictionary, so no state is shared between calls and the methods can be called in
 * any order. Every map carries a "custom" entry set to the text "True" beside any values the
 * caller passes in. Many methods log twice: first a base event, then a copy whose name gets a
 * suffix chosen from TORROFENTelemetryHelper.GetUserType(), so the same action is counted both
 * overall and per user type. The rest log only the base event.
 */
using System.Collections.Generic;
using TelraTia.Telemetry;
using TORROFENTelemetryHelper = BDHTelemetryHelper;
using UnityEngine;

public static partial class Telemetry
{
    /// <summary>
    /// Logs "Store.Tapped" and then one of four user-type variants. With no arguments, the map
    /// holds only the "custom" flag. For a SUBSCRIPTION_PAID user the two names sent are
    /// "Store.Tapped" and "Store.Tapped.Subscription_Paid".
    /// </summary>
    public static void Store_Tapped()
    {
        // A new map is made per call, and this one instance is handed to both LogEvent calls
        // below, so the base and suffixed events carry the same properties.
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        // The flag is stored as the text "True", not a bool, because the map holds only strings.
        eventData["custom"] = "True";

        // The base event is sent before the user type is read, so it has already gone out even if
        // the lookup below throws.
        LandanoTelemetry.LogEvent("Store.Tapped", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        // GetUserType() decides which suffix is appended. It is queried on every call rather than
        // kept in this class, so each event reflects whatever it returns at that moment.
        userType = TORROFENTelemetryHelper.GetUserType();

        // Three enum values are tested explicitly. TRIAL and any other value fall through to the
        // final else and are logged with the ".Trial" suffix.
        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Paid", eventData, false);
        }
        else
        {
            // Fallback branch: any value other than the three tested above is reported under the
            // Trial name.
            LandanoTelemetry.LogEvent("Store.Tapped.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Logs a closet selection under "name" and splits it by user type. A null name is stored as a
    /// null value, because Dictionary accepts null values. What happens to it afterwards depends on
    /// LogEvent.
    /// </summary>
    public static void VirtualCloset_Selected(string name)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        // The indexer overwrites an existing key instead of adding one, so these assignments never
        // raise a duplicate-key error.
        eventData["name"] = name;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("VirtualCloset.Selected", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Selected.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Selected.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Selected.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Selected.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Follows the same two-event pattern as the other closet methods, keyed by "item". Example:
    /// with a PAID user and item "x" it sends "VirtualCloset.Accessory_Selected" and then
    /// "VirtualCloset.Accessory_Selected.Paid", each with item = "x" and custom = "True".
    /// </summary>
    public static void VirtualCloset_Accessory_Selected(string item)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["item"] = item;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("VirtualCloset.Accessory_Selected", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Accessory_Selected.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Accessory_Selected.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Accessory_Selected.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Accessory_Selected.Trial", eventData, false);
        }
    }

    /// <summary>
    /// The top, bottom and shoe selections share one layout and differ only in their event names.
    /// Adding another slot means copying one of them and changing every name string: the base name
    /// and all four variants.
    /// </summary>
    public static void VirtualCloset_Top_Selected(string item)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["item"] = item;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("VirtualCloset.Top_Selected", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Top_Selected.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Top_Selected.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Top_Selected.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Top_Selected.Trial", eventData, false);
        }
    }

    /// <summary>
    /// The four suffixed names must stay in step with the base name
    /// "VirtualCloset.Bottom_Selected". If only the base is renamed, the per-user-type series stays
    /// under the old prefix.
    /// </summary>
    public static void VirtualCloset_Bottom_Selected(string item)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["item"] = item;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("VirtualCloset.Bottom_Selected", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Bottom_Selected.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Bottom_Selected.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Bottom_Selected.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Bottom_Selected.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Reports a shoe pick under "item". Any user type other than the three tested is counted under
    /// "VirtualCloset.Shoe_Selected.Trial".
    /// </summary>
    public static void VirtualCloset_Shoe_Selected(string item)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["item"] = item;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("VirtualCloset.Shoe_Selected", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Shoe_Selected.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Shoe_Selected.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Shoe_Selected.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("VirtualCloset.Shoe_Selected.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Passes the caller's location string through unchanged. Nothing here validates or normalises
    /// it, so differently spelled locations become separate values.
    /// </summary>
    public static void HouseRestock_Tapped(string location)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["location"] = location;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("HouseRestock.Tapped", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("HouseRestock.Tapped.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("HouseRestock.Tapped.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("HouseRestock.Tapped.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("HouseRestock.Tapped.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Store -> Box
    /// </summary>
    public static void Store_Tapped_Box(string packid)
    {
        // The base name "Store.Tapped.Box" begins with the same "Store.Tapped." prefix as
        // Store_Tapped's per-user-type names, such as "Store.Tapped.Paid". A filter on that prefix
        // therefore matches events from both methods.
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        // packid is recorded as given. An empty string still produces the event, with an empty
        // value.
        eventData["packid"] = packid;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Store.Tapped.Box", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Box.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Box.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Box.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Box.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Sends "Store.Tapped.GiftUpsell" plus a user-type variant, with no property besides the flag.
    /// Unlike Purchase_GiftUpsellReached, no pack id is recorded.
    /// </summary>
    public static void Store_Tapped_GiftUpsell()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Store.Tapped.GiftUpsell", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.GiftUpsell.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.GiftUpsell.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.GiftUpsell.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("Store.Tapped.GiftUpsell.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Store -> Character
    /// </summary>
    public static void Store_Tapped_Character(string name)
    {
        // Records the tapped character under "name", the same key VirtualCloset_Selected uses. The
        // key alone does not tell which feature an event came from; the event name does.
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["name"] = name;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Store.Tapped.Character", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Character.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Character.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Character.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Character.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Store -> Clothing
    /// </summary>
    public static void Store_Tapped_Clothing(string packid)
    {
        // Records a clothing pack by packid. It uses the same key as Store_Tapped_Box, so pack ids
        // can be compared across the two events.
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["packid"] = packid;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Store.Tapped.Clothing", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Clothing.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Clothing.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Clothing.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("Store.Tapped.Clothing.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Store Entry (Upsell)
    /// </summary>
    public static void Store_Opened(string upsellEntry)
    {
        // The caller's upsellEntry string is the only property besides the flag. The event is
        // split by user type, like the tap events above.
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["upsellEntry"] = upsellEntry;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Store.Opened", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("Store.Opened.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("Store.Opened.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("Store.Opened.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("Store.Opened.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Logs a single event with no user-type variant. Counts of "Upsell.Seen" cannot be split by
    /// user type from these events alone.
    /// </summary>
    public static void Upsell_Seen(string type)
    {

        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["type"] = type;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Seen", eventData, false);
    }

    /// <summary>
    /// Both arguments are stored as strings, so atGiftUpsell carries whatever text the caller
    /// formats. Example: a PAID user produces "Purchase.GiftUpsellReached" and then
    /// "Purchase.GiftUpsellReached.Paid", each with packid, atGiftUpsell and custom.
    /// </summary>
    public static void Purchase_GiftUpsellReached(string packid, string atGiftUpsell)
    {

        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["packid"] = packid;
        eventData["atGiftUpsell"] = atGiftUpsell;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Purchase.GiftUpsellReached", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("Purchase.GiftUpsellReached.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("Purchase.GiftUpsellReached.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("Purchase.GiftUpsellReached.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("Purchase.GiftUpsellReached.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Its user-type names, such as "DailyGift.Received.Trial", share the "DailyGift.Received."
    /// prefix with DailyGift_Received_Completed's base event, so prefix-based queries need the full
    /// name to tell them apart.
    /// </summary>
    public static void DailyGift_Received(string item)
    {

        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["item"] = item;
        eventData["custom"] = "True";

        // As in the other split methods, the base event is sent first and the user-type variant
        // second.
        LandanoTelemetry.LogEvent("DailyGift.Received", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("DailyGift.Received.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("DailyGift.Received.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("DailyGift.Received.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("DailyGift.Received.Trial", eventData, false);
        }
    }

    /// <summary>
    /// Carries no item, only the flag. Its events can be told apart from DailyGift_Received's only
    /// by event name, not by any shared property.
    /// </summary>
    public static void DailyGift_Received_Completed()
    {

        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("DailyGift.Received.Completed", eventData, false);

        TORROFENTelemetryHelper.eUserType userType = TORROFENTelemetryHelper.eUserType.TRIAL;

        userType = TORROFENTelemetryHelper.GetUserType();

        if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
        {
            LandanoTelemetry.LogEvent("DailyGift.Received.Completed.Subscription_Paid", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
        {
            LandanoTelemetry.LogEvent("DailyGift.Received.Completed.Subscription_Trial", eventData, false);
        }
        else if (userType == TORROFENTelemetryHelper.eUserType.PAID)
        {
            LandanoTelemetry.LogEvent("DailyGift.Received.Completed.Paid", eventData, false);
        }
        else
        {
            LandanoTelemetry.LogEvent("DailyGift.Received.Completed.Trial", eventData, false);
        }
    }

    /// <summary>
    /// The five festival methods share the item and date keys and each logs one event with no
    /// user-type split. The date is a string formatted by the caller, so all five need it in the
    /// same format for their values to line up.
    /// </summary>
    public static void Upsell_Festival_PopupOpened(string item, string date)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["item"] = item;
        eventData["date"] = date;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Festival.PopupOpened", eventData, false);
    }

    /// <summary>
    /// Carries the same properties as the popup-opened event, so opened and closed counts can be
    /// matched on item and date.
    /// </summary>
    public static void Upsell_Festival_PopupClosed(string item, string date)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["item"] = item;
        eventData["date"] = date;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Festival.PopupClosed", eventData, false);
    }

    /// <summary>
    /// Logged as "Upsell.Festival.StoreOpened", a separate name from "Store.Opened". This call does
    /// not by itself produce a Store.Opened event.
    /// </summary>
    public static void Upsell_Festival_StoreOpened(string item, string date)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["item"] = item;
        eventData["date"] = date;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Festival.StoreOpened", eventData, false);
    }

    /// <summary>
    /// Converted and Failed use the same keys. The caller decides which one to call; nothing here
    /// stops both being sent for the same item and date.
    /// </summary>
    public static void Upsell_Festival_Converted(string item, string date)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["item"] = item;
        eventData["date"] = date;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Festival.Converted", eventData, false);
    }

    /// <summary>
    /// Like the other festival events, this is sent once per call with no user-type variant.
    /// </summary>
    public static void Upsell_Festival_Failed(string item, string date)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["item"] = item;
        eventData["date"] = date;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Festival.Failed", eventData, false);
    }

    /// <summary>
    /// PopupOpened, Success and Failed record the name, while StoreOpened and PopupClosed carry
    /// only the flag. Only the first three can be grouped by name.
    /// </summary>
    public static void Upsell_VirtualMirror_Human_PopupOpened(string name)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["name"] = name;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.VirtualMirror.Human.PopupOpened", eventData, false);
    }

    /// <summary>
    /// No name is sent, so a store visit from this popup cannot be tied to a particular name from
    /// this event.
    /// </summary>
    public static void Upsell_VirtualMirror_Human_StoreOpened()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.VirtualMirror.Human.StoreOpened", eventData, false);
    }

    /// <summary>
    /// Closing the popup carries only the flag, like StoreOpened.
    /// </summary>
    public static void Upsell_VirtualMirror_Human_PopupClosed()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.VirtualMirror.Human.PopupClosed", eventData, false);
    }

    /// <summary>
    /// Uses the same name key as PopupOpened, so successes can be matched to openings by name.
    /// </summary>
    public static void Upsell_VirtualMirror_Human_Success(string name)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["name"] = name;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.VirtualMirror.Human.Success", eventData, false);
    }

    /// <summary>
    /// Failures also keep the name, so opened, succeeded and failed counts can be compared for each
    /// name.
    /// </summary>
    public static void Upsell_VirtualMirror_Human_Failed(string name)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["name"] = name;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.VirtualMirror.Human.Failed", eventData, false);
    }

    /// <summary>
    /// The six ingredient methods differ only in the last segment of the event name and carry just
    /// the flag, so each call acts as a plain counter.
    /// </summary>
    public static void Upsell_Ingredient_Viewed()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Ingredient.Viewed", eventData, false);
    }

    public static void Upsell_Ingredient_PopupOpened()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Ingredient.PopupOpened", eventData, false);
    }

    public static void Upsell_Ingredient_StoreOpened()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Ingredient.StoreOpened", eventData, false);
    }

    public static void Upsell_Ingredient_PopupClosed()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Ingredient.PopupClosed", eventData, false);
    }

    public static void Upsell_Ingredient_Converted()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Ingredient.Converted", eventData, false);
    }

    public static void Upsell_Ingredient_Failed()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Ingredient.Failed", eventData, false);
    }

    /// <summary>
    /// Mirrors the ingredient series step for step, except that the positive outcome is named
    /// "Success" rather than "Converted". Queries spanning both series need both names.
    /// </summary>
    public static void Upsell_Decoration_Viewed()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Decoration.Viewed", eventData, false);
    }

    public static void Upsell_Decoration_PopupOpened()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Decoration.PopupOpened", eventData, false);
    }

    public static void Upsell_Decoration_StoreOpened()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Decoration.StoreOpened", eventData, false);
    }

    public static void Upsell_Decoration_PopupClosed()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Decoration.PopupClosed", eventData, false);
    }

    public static void Upsell_Decoration_Success()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Decoration.Success", eventData, false);
    }

    public static void Upsell_Decoration_Failed()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.Decoration.Failed", eventData, false);
    }

    /// <summary>
    /// Which garden event is sent, VIP or NonVIP, depends only on which method the caller invokes.
    /// Nothing here checks the player's status, unlike the user-type split done with GetUserType
    /// above.
    /// </summary>
    public static void Garden_Plots_NonVIP_Planted(string seed)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["seed"] = seed;
        eventData["custom"] = "True";

        // Sent once per call. Planted, harvested and died events for one plot are linked by no id,
        // only by the seed value.
        LandanoTelemetry.LogEvent("Garden.Plots.NonVIP.Planted", eventData, false);
    }

    public static void Garden_Plots_NonVIP_Harvested(string seed)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["seed"] = seed;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Garden.Plots.NonVIP.Harvested", eventData, false);
    }

    public static void Garden_Plots_NonVIP_Died(string seed)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["seed"] = seed;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Garden.Plots.NonVIP.Died", eventData, false);
    }

    /// <summary>
    /// The VIP planted, harvested and died events repeat the NonVIP trio with the same seed key, so
    /// the two can be compared seed by seed.
    /// </summary>
    public static void Garden_Plots_VIP_Planted(string seed)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["seed"] = seed;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Garden.Plots.VIP.Planted", eventData, false);
    }

    public static void Garden_Plots_VIP_Harvested(string seed)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["seed"] = seed;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Garden.Plots.VIP.Harvested", eventData, false);
    }

    public static void Garden_Plots_VIP_Died(string seed)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["seed"] = seed;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Garden.Plots.VIP.Died", eventData, false);
    }

    /// <summary>
    /// source is passed through as given. The VIP and NonVIP visit events use the same key, so one
    /// query can cover both.
    /// </summary>
    public static void Garden_NonVIP_Visited(string source)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["source"] = source;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Garden.NonVIP.Visited", eventData, false);
    }

    public static void Garden_VIP_Visited(string source)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["source"] = source;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Garden.VIP.Visited", eventData, false);
    }

    /// <summary>
    /// seconds arrives already as a string, so the caller does the number formatting. A value
    /// written as "12.5" or "12" reaches the log exactly as written, with no rounding or parsing
    /// here.
    /// </summary>
    public static void Garden_NonVIP_TimeSpent(string seconds)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["seconds"] = seconds;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Garden.NonVIP.TimeSpent", eventData, false);
    }

    public static void Garden_VIP_TimeSpent(string seconds)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["seconds"] = seconds;
        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Garden.VIP.TimeSpent", eventData, false);
    }

    /// <summary>
    /// Unlike Upsell_VirtualMirror_Human_PopupOpened, this sends no name, only the flag.
    /// </summary>
    public static void Upsell_VirtualMirror_Pet_PopupOpened()
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();

        eventData["custom"] = "True";

        LandanoTelemetry.LogEvent("Upsell.VirtualMirror.Pet.PopupOpened", eventData, false);
    }
}
