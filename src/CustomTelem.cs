/*
 * Builds a table that maps each character enum value except NONE to six telemetry callbacks, the
 * first time CharacterToTelemetryDictionary is read. Each callback is bound by reflection to a
 * static method on the type named Telemetry. The method name is the enum name passed through
 * EnumToAssetName, plus a fixed suffix, or after a fixed prefix for the selection event. The table
 * is built once and then reused.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TelraTia.Extensions;

public static class CustomTelem
{
    private static Dictionary<GameEnums.eCharacters, CharacterToTelemetry> m_CharacterToTelemetryDictionary;
    public static Dictionary<GameEnums.eCharacters, CharacterToTelemetry> CharacterToTelemetryDictionary
    {
        get { if (m_CharacterToTelemetryDictionary == null) BuildDictionary(); return m_CharacterToTelemetryDictionary; }
    }

    public struct CharacterToTelemetry
    {
        public Action<string> m_ActivityStarted;
        public Action<string> m_ActivityHeartBalloonEarned;
        public Action<string> m_ActivityFinished;
        public Action<string> m_WishTriggered;
        public Action<string> m_WishFulfilled;
        public Action m_CharacterSelected;
    }

    public static void BuildDictionary()
    {
        // This guard makes repeated calls return at once and keeps the delegates that were already
        // built.
        if (m_CharacterToTelemetryDictionary != null)
            return;

        m_CharacterToTelemetryDictionary = new Dictionary<GameEnums.eCharacters, CharacterToTelemetry>();

        GameEnums.eCharacters[] enums = (GameEnums.eCharacters[])Enum.GetValues(typeof(GameEnums.eCharacters));
        for (int i = 0; i < enums.Length; i++)
        {
            // Each enum value other than NONE needs all six matching Telemetry methods for its
            // delegates to be created.
            if (enums[i] == GameEnums.eCharacters.NONE)
                continue;

            CharacterToTelemetry charToCustomTelemetry = new CharacterToTelemetry();

            string enumFriendlyText = Enum.GetName(typeof(GameEnums.eCharacters), enums[i]).EnumToAssetName();
            // DJ is the one value whose friendly text is upper-cased before the method names are
            // built.
            if (enums[i] == GameEnums.eCharacters.DJ)
                enumFriendlyText = enumFriendlyText.ToUpper();

            string activityStartedMethodName = enumFriendlyText + "_Activity_Started";
            // For example, a friendly text of Foo binds m_ActivityStarted to the method
            // Foo_Activity_Started.
            charToCustomTelemetry.m_ActivityStarted = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), Type.GetType("Telemetry").GetMethod(activityStartedMethodName));

            string heartBalloonEarnedMethodName = enumFriendlyText + "_Activity_HeartBalloonEarned";
            charToCustomTelemetry.m_ActivityHeartBalloonEarned = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), Type.GetType("Telemetry").GetMethod(heartBalloonEarnedMethodName));

            string activityFinishedMethodName = enumFriendlyText + "_Activity_Finished";
            charToCustomTelemetry.m_ActivityFinished = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), Type.GetType("Telemetry").GetMethod(activityFinishedMethodName));

            string wishTriggeredMethodName = enumFriendlyText + "_Wish_Triggered";
            charToCustomTelemetry.m_WishTriggered = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), Type.GetType("Telemetry").GetMethod(wishTriggeredMethodName));

            string wishFulfilledMethodName = enumFriendlyText + "_Wish_Fulfilled";
            charToCustomTelemetry.m_WishFulfilled = (Action<string>)Delegate.CreateDelegate(typeof(Action<string>), Type.GetType("Telemetry").GetMethod(wishFulfilledMethodName));

            string characterSelectedMethodName = "CharacterTray_Character_Selected_" + enumFriendlyText;
            // The selection event takes no argument, so it is bound as a plain Action, and the
            // character name comes after the prefix here.
            charToCustomTelemetry.m_CharacterSelected = (Action)Delegate.CreateDelegate(typeof(Action), Type.GetType("Telemetry").GetMethod(characterSelectedMethodName));

            m_CharacterToTelemetryDictionary.Add(enums[i], charToCustomTelemetry);
        }
    }
}
