/*
 * Records telemetry for character activities and wishes, with each public static method sending
 * two events per call through LandanoTelemetry.LogEvent. A method fills a fresh string-to-string
 * dictionary with the caller's activity name or wish type and a "custom" flag, then logs the base
 * event. It next asks BDHTelemetryHelper.GetUserType for the current user tier and logs the same
 * event name with a tier suffix, passing the same dictionary again. The methods share no state and
 * need no call order among themselves. All 23 methods follow one layout, so a change to the
 * pattern has to be made in each of them.
 */
using System.Collections.Generic;
using TelraTia.Telemetry;

public static partial class Telemetry
{
    // Skipper --------------------------------------------------------------------------
    public static void Skipper_Activity_Finished(string name)
    {
        // Each call builds a new dictionary, so no parameters carry over from one event to the
        // next. Both LogEvent calls below receive this same instance.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Activity methods store the caller's argument under "name", while the wish methods store
        // theirs under "type". A Dictionary accepts a null string value, so a null argument is
        // stored here rather than rejected.
        parameters["name"] = name;
        // The flag is the string "True", not a bool, because the dictionary maps strings to
        // strings.
        parameters["custom"] = "True";
        // The untiered event is sent first and without any condition, so every call counts toward
        // it whatever the tier. The tiered event below is a second, separate call.
        LandanoTelemetry.LogEvent("Skipper.Activity.Finished", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        // The tier is read fresh on every call rather than cached, so a tier change between two
        // calls shows up in the next call's suffix.
        paidState = BDHTelemetryHelper.GetUserType();
        // Exactly one of the four suffixed events is logged. For example, when GetUserType returns
        // SUBSCRIPTION_TRIAL, the calls are "Skipper.Activity.Finished" and then
        // "Skipper.Activity.Finished.Subscription_Trial", both with name and custom set.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Skipper.Activity.Finished.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Skipper.Activity.Finished.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Skipper.Activity.Finished.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Skipper.Activity.Finished.Trial", parameters, false);
    }

    // Skipper --------------------------------------------------------------------------
    public static void Skipper_Wish_Triggered(string type)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Wish events carry the caller's value under "type" instead of "name". Anything that
        // matches on these parameters has to look up a different key for wish events than for
        // activity events.
        parameters["type"] = type;
        parameters["custom"] = "True";
        // The base event is logged before the tier lookup. If GetUserType throws, this event has
        // already been sent and the tiered one is not.
        LandanoTelemetry.LogEvent("Skipper.Wish.Triggered", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // The checks run from SUBSCRIPTION_PAID down to PAID. TRIAL, and any other eUserType value
        // not named here, falls through to the Trial suffix.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Skipper.Wish.Triggered.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Skipper.Wish.Triggered.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Skipper.Wish.Triggered.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Skipper.Wish.Triggered.Trial", parameters, false);
    }

    // Skipper --------------------------------------------------------------------------
    public static void Skipper_Wish_Fulfilled(string type)
    {
        // Built like the trigger method above, with only the event names changed. Because the
        // parameter keys are identical, the Triggered and Fulfilled events of one wish carry the
        // same "type" value and can be matched on it.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["type"] = type;
        parameters["custom"] = "True";
        LandanoTelemetry.LogEvent("Skipper.Wish.Fulfilled", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        // A PAID result here produces "Skipper.Wish.Fulfilled" followed by
        // "Skipper.Wish.Fulfilled.Paid".
        paidState = BDHTelemetryHelper.GetUserType();
        // Each tiered name is the base name plus a dot and a tier word. Renaming the base event
        // therefore means changing all five string literals in this method.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Skipper.Wish.Fulfilled.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Skipper.Wish.Fulfilled.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Skipper.Wish.Fulfilled.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Skipper.Wish.Fulfilled.Trial", parameters, false);
    }

    // Stacie --------------------------------------------------------------------------
    public static void Stacie_Activity_Started(string name)
    {
        // Opens a five-method group for this prefix: activity started, heart balloon earned,
        // activity finished, and wish triggered and fulfilled. Each method sends one base event
        // and one tiered event.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // The name is forwarded as given, with no trimming or validation, so an empty string is
        // logged as an empty value.
        parameters["name"] = name;
        parameters["custom"] = "True";
        // Every LogEvent call in this file passes false as the third argument.
        LandanoTelemetry.LogEvent("Stacie.Activity.Started", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // For a SUBSCRIPTION_PAID user, this call pair is "Stacie.Activity.Started" and then
        // "Stacie.Activity.Started.Subscription_Paid".
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Stacie.Activity.Started.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Stacie.Activity.Started.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Stacie.Activity.Started.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Stacie.Activity.Started.Trial", parameters, false);
    }

    // Stacie --------------------------------------------------------------------------
    public static void Stacie_Activity_HeartBalloonEarned(string name)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["name"] = name;
        // The "custom" key differs from the caller's key, so setting it does not overwrite the
        // name stored on the previous line.
        parameters["custom"] = "True";
        // Each completed call adds one base event and exactly one tiered event, whichever tier
        // applies.
        LandanoTelemetry.LogEvent("Stacie.Activity.HeartBalloonEarned", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // With a TRIAL result, the second event is "Stacie.Activity.HeartBalloonEarned.Trial", the
        // same one any unlisted tier would get.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Stacie.Activity.HeartBalloonEarned.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Stacie.Activity.HeartBalloonEarned.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Stacie.Activity.HeartBalloonEarned.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Stacie.Activity.HeartBalloonEarned.Trial", parameters, false);
    }

    // Stacie --------------------------------------------------------------------------
    public static void Stacie_Activity_Finished(string name)
    {
        // Uses the same "name" key as the Started method, so a given activity name appears in both
        // its start and its finish events.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["name"] = name;
        parameters["custom"] = "True";
        LandanoTelemetry.LogEvent("Stacie.Activity.Finished", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        // GetUserType is called once and its result is held in paidState, so all three comparisons
        // test the same value.
        paidState = BDHTelemetryHelper.GetUserType();
        // A new tier needs its own branch before the final else. Without one, calls for that tier
        // are logged under the Trial suffix.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Stacie.Activity.Finished.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Stacie.Activity.Finished.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Stacie.Activity.Finished.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Stacie.Activity.Finished.Trial", parameters, false);
    }

    // Stacie --------------------------------------------------------------------------
    public static void Stacie_Wish_Triggered(string type)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // The wish type is stored exactly as passed. Two spellings of one type become two
        // different parameter values.
        parameters["type"] = type;
        parameters["custom"] = "True";
        // This base event is identical in shape for all tiers, so it can count wishes triggered
        // without summing the suffixed variants.
        LandanoTelemetry.LogEvent("Stacie.Wish.Triggered", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // A PAID user gets "Stacie.Wish.Triggered.Paid"; a SUBSCRIPTION_TRIAL user gets
        // "Stacie.Wish.Triggered.Subscription_Trial".
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Stacie.Wish.Triggered.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Stacie.Wish.Triggered.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Stacie.Wish.Triggered.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Stacie.Wish.Triggered.Trial", parameters, false);
    }

    // Stacie --------------------------------------------------------------------------
    public static void Stacie_Wish_Fulfilled(string type)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // This key matches the trigger method's key, so a fulfilment can be paired with its
        // trigger by the "type" value.
        parameters["type"] = type;
        parameters["custom"] = "True";
        LandanoTelemetry.LogEvent("Stacie.Wish.Fulfilled", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // The else branch also covers TRIAL itself, so "Stacie.Wish.Fulfilled.Trial" is the only
        // event name reached by more than one tier value.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Stacie.Wish.Fulfilled.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Stacie.Wish.Fulfilled.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Stacie.Wish.Fulfilled.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Stacie.Wish.Fulfilled.Trial", parameters, false);
    }

    // Chelsea --------------------------------------------------------------------------
    public static void Chelsea_Activity_Started(string name)
    {
        // Same five-method group as the previous prefix. Only the prefix in the event strings
        // differs, so the parameter layout stays the same across characters.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["name"] = name;
        parameters["custom"] = "True";
        // Sends "Chelsea.Activity.Started" with the name and custom entries before any tier is
        // known.
        LandanoTelemetry.LogEvent("Chelsea.Activity.Started", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // A SUBSCRIPTION_PAID result adds "Chelsea.Activity.Started.Subscription_Paid" as the
        // second event for this call.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Chelsea.Activity.Started.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Chelsea.Activity.Started.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Chelsea.Activity.Started.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Chelsea.Activity.Started.Trial", parameters, false);
    }

    // Chelsea --------------------------------------------------------------------------
    public static void Chelsea_Activity_HeartBalloonEarned(string name)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["name"] = name;
        parameters["custom"] = "True";
        // The base and tiered events carry identical parameters. Only the event name tells them
        // apart.
        LandanoTelemetry.LogEvent("Chelsea.Activity.HeartBalloonEarned", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // For a PAID user the pair is "Chelsea.Activity.HeartBalloonEarned" and
        // "Chelsea.Activity.HeartBalloonEarned.Paid".
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Chelsea.Activity.HeartBalloonEarned.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Chelsea.Activity.HeartBalloonEarned.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Chelsea.Activity.HeartBalloonEarned.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Chelsea.Activity.HeartBalloonEarned.Trial", parameters, false);
    }

    // Chelsea --------------------------------------------------------------------------
    public static void Chelsea_Activity_Finished(string name)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["name"] = name;
        parameters["custom"] = "True";
        // Logged unconditionally, so every finish is counted even when the tier lookup that
        // follows throws.
        LandanoTelemetry.LogEvent("Chelsea.Activity.Finished", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // The order of checks matters only for readability here: each branch compares against one
        // distinct enum value, so at most one can match.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Chelsea.Activity.Finished.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Chelsea.Activity.Finished.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Chelsea.Activity.Finished.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Chelsea.Activity.Finished.Trial", parameters, false);
    }

    // Chelsea --------------------------------------------------------------------------
    public static void Chelsea_Wish_Triggered(string type)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Holds the wish type under "type", the key every wish method in this file uses.
        parameters["type"] = type;
        parameters["custom"] = "True";
        LandanoTelemetry.LogEvent("Chelsea.Wish.Triggered", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // A SUBSCRIPTION_TRIAL result selects "Chelsea.Wish.Triggered.Subscription_Trial". Any
        // unlisted tier selects the Trial variant.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Chelsea.Wish.Triggered.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Chelsea.Wish.Triggered.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Chelsea.Wish.Triggered.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Chelsea.Wish.Triggered.Trial", parameters, false);
    }

    // Chelsea --------------------------------------------------------------------------
    public static void Chelsea_Wish_Fulfilled(string type)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["type"] = type;
        parameters["custom"] = "True";
        // Base fulfilment event. The tiered copy below reuses this dictionary unchanged, because
        // nothing between the two calls modifies it.
        LandanoTelemetry.LogEvent("Chelsea.Wish.Fulfilled", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // With GetUserType returning TRIAL, the calls are "Chelsea.Wish.Fulfilled" and then
        // "Chelsea.Wish.Fulfilled.Trial".
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Chelsea.Wish.Fulfilled.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Chelsea.Wish.Fulfilled.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Chelsea.Wish.Fulfilled.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Chelsea.Wish.Fulfilled.Trial", parameters, false);
    }

    // Teresa --------------------------------------------------------------------------
    public static void Teresa_Activity_Started(string name)
    {
        // Starts the next prefix's five-method group, with the same layout and keys as the groups
        // above.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["name"] = name;
        parameters["custom"] = "True";
        // The first of the two events for an activity start, sent before the tier is read.
        LandanoTelemetry.LogEvent("Teresa.Activity.Started", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // A PAID user yields "Teresa.Activity.Started.Paid" as the second event.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Teresa.Activity.Started.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Teresa.Activity.Started.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Teresa.Activity.Started.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Teresa.Activity.Started.Trial", parameters, false);
    }

    // Teresa --------------------------------------------------------------------------
    public static void Teresa_Activity_HeartBalloonEarned(string name)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["name"] = name;
        parameters["custom"] = "True";
        // Each balloon earned produces this base event and one tiered event.
        LandanoTelemetry.LogEvent("Teresa.Activity.HeartBalloonEarned", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // With a SUBSCRIPTION_PAID result, the tiered event is
        // "Teresa.Activity.HeartBalloonEarned.Subscription_Paid".
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Teresa.Activity.HeartBalloonEarned.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Teresa.Activity.HeartBalloonEarned.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Teresa.Activity.HeartBalloonEarned.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Teresa.Activity.HeartBalloonEarned.Trial", parameters, false);
    }

    // Teresa --------------------------------------------------------------------------
    public static void Teresa_Activity_Finished(string name)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // The same key as the Started method, so a start and a finish for one activity share its
        // name value.
        parameters["name"] = name;
        parameters["custom"] = "True";
        LandanoTelemetry.LogEvent("Teresa.Activity.Finished", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // Unlisted tier values land in "Teresa.Activity.Finished.Trial" through the final else.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Teresa.Activity.Finished.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Teresa.Activity.Finished.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Teresa.Activity.Finished.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Teresa.Activity.Finished.Trial", parameters, false);
    }

    // Teresa --------------------------------------------------------------------------
    public static void Teresa_Wish_Triggered(string type)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // The wish type goes under "type". An empty string is stored as is.
        parameters["type"] = type;
        parameters["custom"] = "True";
        LandanoTelemetry.LogEvent("Teresa.Wish.Triggered", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // A SUBSCRIPTION_TRIAL result gives "Teresa.Wish.Triggered.Subscription_Trial".
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Teresa.Wish.Triggered.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Teresa.Wish.Triggered.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Teresa.Wish.Triggered.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Teresa.Wish.Triggered.Trial", parameters, false);
    }

    // Teresa --------------------------------------------------------------------------
    public static void Teresa_Wish_Fulfilled(string type)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["type"] = type;
        parameters["custom"] = "True";
        // The base event fires before the tier lookup, so it is sent even if that lookup fails.
        LandanoTelemetry.LogEvent("Teresa.Wish.Fulfilled", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // For a PAID user the pair is "Teresa.Wish.Fulfilled" and "Teresa.Wish.Fulfilled.Paid".
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Teresa.Wish.Fulfilled.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Teresa.Wish.Fulfilled.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Teresa.Wish.Fulfilled.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Teresa.Wish.Fulfilled.Trial", parameters, false);
    }

    // Nikki --------------------------------------------------------------------------
    public static void Nikki_Activity_Started(string name)
    {
        // The last five-method group in this file, with the same layout, keys and tier branching
        // as the other prefixes.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["name"] = name;
        parameters["custom"] = "True";
        // The untiered start event, with the caller's name and the custom flag.
        LandanoTelemetry.LogEvent("Nikki.Activity.Started", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // With SUBSCRIPTION_PAID, the second event is "Nikki.Activity.Started.Subscription_Paid".
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Nikki.Activity.Started.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Nikki.Activity.Started.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Nikki.Activity.Started.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Nikki.Activity.Started.Trial", parameters, false);
    }

    // Nikki --------------------------------------------------------------------------
    public static void Nikki_Activity_HeartBalloonEarned(string name)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["name"] = name;
        parameters["custom"] = "True";
        // Each call sends this event once, plus exactly one of the four suffixed versions.
        LandanoTelemetry.LogEvent("Nikki.Activity.HeartBalloonEarned", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // A TRIAL result, or any tier not listed, produces
        // "Nikki.Activity.HeartBalloonEarned.Trial".
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Nikki.Activity.HeartBalloonEarned.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Nikki.Activity.HeartBalloonEarned.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Nikki.Activity.HeartBalloonEarned.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Nikki.Activity.HeartBalloonEarned.Trial", parameters, false);
    }

    // Nikki --------------------------------------------------------------------------
    public static void Nikki_Activity_Finished(string name)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["name"] = name;
        parameters["custom"] = "True";
        // The untiered finish event, paired with the Started event through the shared "name"
        // value.
        LandanoTelemetry.LogEvent("Nikki.Activity.Finished", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // A PAID user gets "Nikki.Activity.Finished.Paid" after the base event.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Nikki.Activity.Finished.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Nikki.Activity.Finished.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Nikki.Activity.Finished.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Nikki.Activity.Finished.Trial", parameters, false);
    }

    // Nikki --------------------------------------------------------------------------
    public static void Nikki_Wish_Triggered(string type)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // The same "type" key as the fulfilment method below, so a trigger and its fulfilment can
        // be matched on it.
        parameters["type"] = type;
        parameters["custom"] = "True";
        LandanoTelemetry.LogEvent("Nikki.Wish.Triggered", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // A SUBSCRIPTION_TRIAL result selects "Nikki.Wish.Triggered.Subscription_Trial".
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Nikki.Wish.Triggered.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Nikki.Wish.Triggered.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Nikki.Wish.Triggered.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Nikki.Wish.Triggered.Trial", parameters, false);
    }

    // Nikki --------------------------------------------------------------------------
    public static void Nikki_Wish_Fulfilled(string type)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["type"] = type;
        parameters["custom"] = "True";
        // The base fulfilment event, sent first whatever the tier.
        LandanoTelemetry.LogEvent("Nikki.Wish.Fulfilled", parameters, false);

        BDHTelemetryHelper.eUserType paidState = BDHTelemetryHelper.eUserType.TRIAL;
        paidState = BDHTelemetryHelper.GetUserType();
        // With SUBSCRIPTION_PAID, the calls are "Nikki.Wish.Fulfilled" and then
        // "Nikki.Wish.Fulfilled.Subscription_Paid", both with type and custom set.
        if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
            LandanoTelemetry.LogEvent("Nikki.Wish.Fulfilled.Subscription_Paid", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
            LandanoTelemetry.LogEvent("Nikki.Wish.Fulfilled.Subscription_Trial", parameters, false);
        else if (paidState == BDHTelemetryHelper.eUserType.PAID)
            LandanoTelemetry.LogEvent("Nikki.Wish.Fulfilled.Paid", parameters, false);
        else
            LandanoTelemetry.LogEvent("Nikki.Wish.Fulfilled.Trial", parameters, false);
    }
}
