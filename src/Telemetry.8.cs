using System.Collections.Generic;
using TelraTia.Telemetry;

/// <summary>
/// The per-character activity, wish and tray selection events that CustomTelem binds by name for every character;
/// like the others, each is logged once plain and once with the user's paid state appended.
/// </summary>
public static partial class Telemetry
{
    private static void LogCharacterEvent(string eventName, params string[] keyAndValue)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        if (keyAndValue.Length == 2)
            parameters[keyAndValue[0]] = keyAndValue[1];
        parameters["custom"] = "True";
        LandanoTelemetry.LogEvent(eventName, parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.GetUserType();
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent(eventName + ".Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent(eventName + ".Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent(eventName + ".Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent(eventName + ".Trial", parameters, false);
    }

    public static void PoolStorage_Activity_Started(string name) { LogCharacterEvent("PoolStorage.Activity.Started", "name", name); }
    public static void PoolStorage_Activity_HeartBalloonEarned(string name) { LogCharacterEvent("PoolStorage.Activity.HeartBalloonEarned", "name", name); }
    public static void PoolStorage_Activity_Finished(string name) { LogCharacterEvent("PoolStorage.Activity.Finished", "name", name); }
    public static void PoolStorage_Wish_Triggered(string type) { LogCharacterEvent("PoolStorage.Wish.Triggered", "type", type); }
    public static void PoolStorage_Wish_Fulfilled(string type) { LogCharacterEvent("PoolStorage.Wish.Fulfilled", "type", type); }
    public static void CharacterTray_Character_Selected_PoolStorage() { LogCharacterEvent("CharacterTray.Character_Selected.PoolStorage"); }
    public static void GardenShed_Activity_Started(string name) { LogCharacterEvent("GardenShed.Activity.Started", "name", name); }
    public static void GardenShed_Activity_HeartBalloonEarned(string name) { LogCharacterEvent("GardenShed.Activity.HeartBalloonEarned", "name", name); }
    public static void GardenShed_Activity_Finished(string name) { LogCharacterEvent("GardenShed.Activity.Finished", "name", name); }
    public static void GardenShed_Wish_Triggered(string type) { LogCharacterEvent("GardenShed.Wish.Triggered", "type", type); }
    public static void GardenShed_Wish_Fulfilled(string type) { LogCharacterEvent("GardenShed.Wish.Fulfilled", "type", type); }
    public static void CharacterTray_Character_Selected_GardenShed() { LogCharacterEvent("CharacterTray.Character_Selected.GardenShed"); }
    public static void HouseDesign_Activity_Started(string name) { LogCharacterEvent("HouseDesign.Activity.Started", "name", name); }
    public static void HouseDesign_Activity_HeartBalloonEarned(string name) { LogCharacterEvent("HouseDesign.Activity.HeartBalloonEarned", "name", name); }
    public static void HouseDesign_Activity_Finished(string name) { LogCharacterEvent("HouseDesign.Activity.Finished", "name", name); }
    public static void HouseDesign_Wish_Triggered(string type) { LogCharacterEvent("HouseDesign.Wish.Triggered", "type", type); }
    public static void HouseDesign_Wish_Fulfilled(string type) { LogCharacterEvent("HouseDesign.Wish.Fulfilled", "type", type); }
    public static void CharacterTray_Character_Selected_HouseDesign() { LogCharacterEvent("CharacterTray.Character_Selected.HouseDesign"); }
    public static void HouseDecorations_Activity_Started(string name) { LogCharacterEvent("HouseDecorations.Activity.Started", "name", name); }
    public static void HouseDecorations_Activity_HeartBalloonEarned(string name) { LogCharacterEvent("HouseDecorations.Activity.HeartBalloonEarned", "name", name); }
    public static void HouseDecorations_Activity_Finished(string name) { LogCharacterEvent("HouseDecorations.Activity.Finished", "name", name); }
    public static void HouseDecorations_Wish_Triggered(string type) { LogCharacterEvent("HouseDecorations.Wish.Triggered", "type", type); }
    public static void HouseDecorations_Wish_Fulfilled(string type) { LogCharacterEvent("HouseDecorations.Wish.Fulfilled", "type", type); }
    public static void CharacterTray_Character_Selected_HouseDecorations() { LogCharacterEvent("CharacterTray.Character_Selected.HouseDecorations"); }
    public static void Flowers_Activity_Started(string name) { LogCharacterEvent("Flowers.Activity.Started", "name", name); }
    public static void Flowers_Activity_HeartBalloonEarned(string name) { LogCharacterEvent("Flowers.Activity.HeartBalloonEarned", "name", name); }
    public static void Flowers_Activity_Finished(string name) { LogCharacterEvent("Flowers.Activity.Finished", "name", name); }
    public static void Flowers_Wish_Triggered(string type) { LogCharacterEvent("Flowers.Wish.Triggered", "type", type); }
    public static void Flowers_Wish_Fulfilled(string type) { LogCharacterEvent("Flowers.Wish.Fulfilled", "type", type); }
    public static void CharacterTray_Character_Selected_Flowers() { LogCharacterEvent("CharacterTray.Character_Selected.Flowers"); }
    public static void Crops_Activity_Started(string name) { LogCharacterEvent("Crops.Activity.Started", "name", name); }
    public static void Crops_Activity_HeartBalloonEarned(string name) { LogCharacterEvent("Crops.Activity.HeartBalloonEarned", "name", name); }
    public static void Crops_Activity_Finished(string name) { LogCharacterEvent("Crops.Activity.Finished", "name", name); }
    public static void Crops_Wish_Triggered(string type) { LogCharacterEvent("Crops.Wish.Triggered", "type", type); }
    public static void Crops_Wish_Fulfilled(string type) { LogCharacterEvent("Crops.Wish.Fulfilled", "type", type); }
    public static void CharacterTray_Character_Selected_Crops() { LogCharacterEvent("CharacterTray.Character_Selected.Crops"); }
}
