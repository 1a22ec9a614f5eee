public static partial class Telemetry 
{
	/// <summary>
	/// Logs two events for one character pick in the tray. The first is the plain
	/// "CharacterTray.Character_Selected.Daisy" event. The second is the same name with a suffix
	/// for the user's tier. The five character methods after this one repeat the same shape and
	/// differ only in the character segment of the event names, so a change to the tier logic here
	/// has to be copied into each of them by hand.
	/// </summary>
	public static void CharacterTray_Character_Selected_Daisy () 
	{
		//telemetry of character selected
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		// The character methods take no argument, so "custom" is the only key in the dictionary.
		// The character is identified only by the event name, not by any dictionary entry.
		dict ["custom"] = "True";
		// The untiered event is sent before the user type is looked up, so it is already recorded
		// if GetUserType throws afterwards. Its count matches the total of its four tiered
		// variants only when every lookup returns normally.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Daisy", dict);
		
		// The TRIAL start value is overwritten on the next line before anything reads it, so it
		// plays no part in choosing the branch.
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		// The tier is fetched on every call rather than kept between calls, so the next selection
		// logged uses whatever GetUserType returns at that moment.
		userType = BDHTelemetryHelper.GetUserType ();
		
		// The branches are tested in a fixed order, and exactly one of the four tiered events is
		// sent per call. For example, a SUBSCRIPTION_PAID user picking Daisy produces
		// "CharacterTray.Character_Selected.Daisy" followed by
		// "CharacterTray.Character_Selected.Daisy.Subscription_Paid", both with custom = "True".
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			// The same dictionary object is passed to both LogEvent calls, so the tiered event
			// carries the same keys and values as the untiered one unless something changes the
			// dictionary between the two calls.
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Daisy.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			// SUBSCRIPTION_TRIAL is checked only after SUBSCRIPTION_PAID has failed to match, and
			// each comparison is an exact enum equality, so the order of these tests cannot send
			// one value to two branches.
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Daisy.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Daisy.Paid", dict);
		} else {
			// The final else catches TRIAL and also any other value GetUserType can return, so an
			// unlisted tier is counted under ".Trial" rather than dropped. Adding a new tier
			// requires a branch above this one.
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Daisy.Trial", dict);
		}
	}

	/// <summary>
	/// Uses the same two-event pattern as the Daisy method, with "Blissa" as the character segment
	/// of every event name it sends.
	/// </summary>
	public static void CharacterTray_Character_Selected_Blissa () 
	{
		//telemetry of character selected
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["custom"] = "True";
		// Each tiered name below is this base name plus one of ".Subscription_Paid",
		// ".Subscription_Trial", ".Paid" or ".Trial". A spelling change must therefore be made in
		// all five literals of this method to keep them grouped together.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Blissa", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		// As in every method here, the tier lookup happens per call, so selecting Blissa twice
		// costs two GetUserType calls and produces four events.
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Blissa.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Blissa.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Blissa.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Blissa.Trial", dict);
		}
	}

	/// <summary>
	/// Uses the same pattern as the Daisy method, with "Taffy" as the character segment. It sends
	/// the plain event first and then exactly one tier-suffixed event.
	/// </summary>
	public static void CharacterTray_Character_Selected_Taffy () 
	{
		//telemetry of character selected
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["custom"] = "True";
		// The character is encoded only in this event name. Renaming the segment here without
		// renaming the four tiered names would split Taffy's data across two prefixes.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Taffy", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Taffy.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Taffy.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Taffy.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Taffy.Trial", dict);
		}
	}

	/// <summary>
	/// Uses the same pattern as the Daisy method, with "DJ" as the character segment. The casing of
	/// that segment differs from the other character names, and each literal keeps it as written.
	/// </summary>
	public static void CharacterTray_Character_Selected_DJ () 
	{
		//telemetry of character selected
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["custom"] = "True";
		// The untiered DJ event is sent unconditionally. Only the tier-suffixed event below
		// depends on GetUserType.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.DJ", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.DJ.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.DJ.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.DJ.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.DJ.Trial", dict);
		}
	}

	/// <summary>
	/// Uses the same pattern as the Daisy method, with "Rookie" as the character segment. For
	/// example, a PAID user produces "CharacterTray.Character_Selected.Rookie" and then
	/// "CharacterTray.Character_Selected.Rookie.Paid".
	/// </summary>
	public static void CharacterTray_Character_Selected_Rookie () 
	{
		//telemetry of character selected
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Rookie", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		// Any tier value not matched by the three tests below falls through to the ".Trial" event
		// for Rookie.
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Rookie.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Rookie.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Rookie.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Rookie.Trial", dict);
		}
	}

	/// <summary>
	/// Uses the same pattern as the Daisy method, with "Honey" as the character segment. It is the
	/// last of the six parameterless character methods.
	/// </summary>
	public static void CharacterTray_Character_Selected_Honey () 
	{
		//telemetry of character selected
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["custom"] = "True";
		// As with the other characters, no dictionary key records which character was chosen, so
		// this event name alone distinguishes Honey in the data.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Honey", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Honey.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Honey.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Honey.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Honey.Trial", dict);
		}
	}

	/// <summary>
	/// Logs that an activity began and tags both events with the caller's activity name. For
	/// example, Activity_Started("Puzzle") for a PAID user sends "Activity.Started" and then
	/// "Activity.Started.Paid", each with name = "Puzzle" and custom = "True". The Barbie-, Ken-
	/// and Skipper-prefixed methods below send the same events under their own prefix.
	/// </summary>
	public static void Activity_Started (string name) 
	{
		//telemetry of the activity with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		// The name is stored exactly as given. Dictionary accepts null values, so a null name is
		// not rejected here and reaches LogEvent as a null entry. An empty string is passed
		// through unchanged as well.
		dict ["name"] = name;
		// The "custom" entry is written after "name". The two keys are distinct, so the order does
		// not matter, and every activity and wish event ends up with exactly these two keys.
		dict ["custom"] = "True";
		// This untiered event lets all users be counted together, while the tiered event below
		// splits the same start by user type.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.Started", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		// The lookup happens after the first event is already sent. If it fails,
		// "Activity.Started" has been recorded without a matching tiered event.
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.Started.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.Started.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.Started.Paid", dict);
		} else {
			// TRIAL users and any unrecognised tier land here, so the ".Trial" count can include
			// users of tiers that have no branch of their own.
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.Started.Trial", dict);
		}
	}
	
	/// <summary>
	/// Sends the same two-event pattern for a heart balloon earned during an activity. It uses the
	/// same "name" key as Activity_Started and Activity_Finished, so all three can be matched per
	/// activity by the name value.
	/// </summary>
	public static void Activity_HeartBalloonEarned (string name) 
	{
		//telemetry of the activity with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["name"] = name;
		dict ["custom"] = "True";
		// No count or amount is recorded, so earning several balloons in one activity shows up
		// only as repeated events with the same name value.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.HeartBalloonEarned", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.HeartBalloonEarned.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.HeartBalloonEarned.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.HeartBalloonEarned.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.HeartBalloonEarned.Trial", dict);
		}
	}
	
	/// <summary>
	/// Behaves like Activity_Started except that the event names end in "Finished". Here the
	/// dictionary is created before the comment rather than after it, which makes no difference to
	/// what is sent.
	/// </summary>
	public static void Activity_Finished (string name) {
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		//telemetry of the activity with a dictionary
		dict ["name"] = name;
		dict ["custom"] = "True";
		// Comparing the number of "Activity.Finished" events with "Activity.Started" events for
		// the same name gives the activities that were started but not finished. This holds only
		// if every start and finish path calls these methods.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.Finished", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			// For example, Activity_Finished("Puzzle") for a SUBSCRIPTION_PAID user sends
			// "Activity.Finished" and then this event, both carrying name = "Puzzle".
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.Finished.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.Finished.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.Finished.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Activity.Finished.Trial", dict);
		}
	}

	/// <summary>
	/// Logs a wish being triggered. It uses the same two-event pattern, but stores its argument
	/// under the key "type" instead of "name", so queries that join wish and activity events cannot
	/// use one key for both.
	/// </summary>
	public static void Wish_Triggered (string type) 
	{
		//telemetry of the wish with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		// A null or empty type is stored as given, just as for activity names, with no check in
		// this method.
		dict ["type"] = type;
		dict ["custom"] = "True";
		// The untiered wish event is sent before the tier lookup, in the same order as in the
		// activity methods.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Wish.Triggered", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Wish.Triggered.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Wish.Triggered.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Wish.Triggered.Paid", dict);
		} else {
			// Unrecognised tiers are counted as ".Trial" here, the same as in every other method
			// in this class.
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Wish.Triggered.Trial", dict);
		}
	}

	/// <summary>
	/// Logs a wish being fulfilled under the "Wish.Fulfilled" names, keyed by "type" exactly as
	/// Wish_Triggered is. Only the shared type value links a fulfilled wish to its trigger. No
	/// per-wish identifier is recorded, so two wishes of the same type cannot be told apart.
	/// </summary>
	public static void Wish_Fulfilled (string type) 
	{
		//telemetry of the wish with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["type"] = type;
		dict ["custom"] = "True";
		// The difference between the "Wish.Triggered" and "Wish.Fulfilled" counts for a given type
		// is the number of triggers with no fulfilment logged through these methods.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Wish.Fulfilled", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Wish.Fulfilled.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Wish.Fulfilled.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Wish.Fulfilled.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Wish.Fulfilled.Trial", dict);
		}
	}
	
	//barbie
	
	public static void Ralvovik_Activity_Started (string name) 
	{
		//telemetry of the activity with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		// The activity name is stored under the same "name" key used by the unprefixed
		// Activity_Started, so one query shape works for both sets of events.
		dict ["name"] = name;
		dict ["custom"] = "True";
		// The Ralvovik methods log under the "Barbie." prefix, not "Ralvovik.". Searching the
		// event data has to use these literal names rather than the method names.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.Started", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			// For example, Ralvovik_Activity_Started("Puzzle") for a SUBSCRIPTION_PAID user sends
			// "Barbie.Activity.Started" and then "Barbie.Activity.Started.Subscription_Paid".
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.Started.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.Started.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.Started.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.Started.Trial", dict);
		}
	}
	
	/// <summary>
	/// Sends the prefixed counterpart of Activity_HeartBalloonEarned. The event names start with
	/// "Barbie." and the dictionary is built the same way.
	/// </summary>
	public static void Ralvovik_Activity_HeartBalloonEarned (string name) 
	{
		//telemetry of the activity with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["name"] = name;
		dict ["custom"] = "True";
		// Because the prefix is part of the event name, these balloon events are counted apart
		// from the unprefixed "Activity.HeartBalloonEarned" events, not added to them.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.HeartBalloonEarned", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.HeartBalloonEarned.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.HeartBalloonEarned.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.HeartBalloonEarned.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.HeartBalloonEarned.Trial", dict);
		}
	}
	
	/// <summary>
	/// Sends the prefixed counterpart of Activity_Finished under "Barbie.Activity.Finished". It
	/// pairs with Ralvovik_Activity_Started through the shared name value.
	/// </summary>
	public static void Ralvovik_Activity_Finished (string name) {
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		//telemetry of the activity with a dictionary
		dict ["name"] = name;
		dict ["custom"] = "True";
		// The untiered finish event is sent before GetUserType is called, so it is kept even if
		// the lookup fails.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.Finished", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.Finished.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.Finished.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.Finished.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Activity.Finished.Trial", dict);
		}
	}

	/// <summary>
	/// Sends the prefixed counterpart of Wish_Triggered, with "type" as the argument key and
	/// "Barbie.Wish.Triggered" as the base event name.
	/// </summary>
	public static void Ralvovik_Wish_Triggered (string type) 
	{
		//telemetry of the wish with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["type"] = type;
		dict ["custom"] = "True";
		// Every event name in this method starts with "Barbie.Wish.Triggered", so editing the
		// prefix means changing all five literals together.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Wish.Triggered", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Wish.Triggered.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Wish.Triggered.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Wish.Triggered.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Wish.Triggered.Trial", dict);
		}
	}

	/// <summary>
	/// Barbie's granted wish, matchable to Ralvovik_Wish_Triggered on "type".
	/// </summary>
	public static void Ralvovik_Wish_Fulfilled (string type) 
	{
		//telemetry of the wish with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		// The type is stored under the same key that Ralvovik_Wish_Triggered uses, which is what
		// lets the two be matched on that value.
		dict ["type"] = type;
		dict ["custom"] = "True";
		// Sent first and unconditionally. The four branches below add exactly one tier-specific
		// fulfilment event after it.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Wish.Fulfilled", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Wish.Fulfilled.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Wish.Fulfilled.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Wish.Fulfilled.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Barbie.Wish.Fulfilled.Trial", dict);
		}
	}
	
	//ken
	
	public static void Ken_Activity_Started (string name) 
	{
		//telemetry of the activity with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["name"] = name;
		dict ["custom"] = "True";
		// The Ken methods use the literal "Ken." prefix. A Ken activity start is therefore counted
		// apart from both the unprefixed and the "Barbie." start events.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.Started", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		// The tier is looked up on each call, as in the other prefixed methods.
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.Started.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.Started.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.Started.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.Started.Trial", dict);
		}
	}
	
	/// <summary>
	/// Sends the "Ken."-prefixed counterpart of Activity_HeartBalloonEarned, keyed by activity
	/// name.
	/// </summary>
	public static void Ken_Activity_HeartBalloonEarned (string name) 
	{
		//telemetry of the activity with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["name"] = name;
		dict ["custom"] = "True";
		// No balloon total is recorded, only the event itself, so totals come from counting these
		// events per name.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.HeartBalloonEarned", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.HeartBalloonEarned.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.HeartBalloonEarned.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.HeartBalloonEarned.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.HeartBalloonEarned.Trial", dict);
		}
	}
	
	/// <summary>
	/// Sends the "Ken."-prefixed counterpart of Activity_Finished. As in the other Finished
	/// methods, the dictionary is created before the comment, with no effect on the output.
	/// </summary>
	public static void Ken_Activity_Finished (string name) {
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		//telemetry of the activity with a dictionary
		dict ["name"] = name;
		dict ["custom"] = "True";
		// The untiered finish event is sent before the tier lookup, so its count can exceed the
		// sum of the tiered "Ken.Activity.Finished" variants only when GetUserType fails.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.Finished", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.Finished.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.Finished.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.Finished.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Activity.Finished.Trial", dict);
		}
	}

	/// <summary>
	/// Sends the "Ken."-prefixed counterpart of Wish_Triggered, storing the wish type under "type".
	/// </summary>
	public static void Ken_Wish_Triggered (string type) 
	{
		//telemetry of the wish with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["type"] = type;
		dict ["custom"] = "True";
		// For example, Ken_Wish_Triggered("Star") for a PAID user sends "Ken.Wish.Triggered" and
		// then "Ken.Wish.Triggered.Paid", each with type = "Star".
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Wish.Triggered", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Wish.Triggered.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Wish.Triggered.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Wish.Triggered.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Wish.Triggered.Trial", dict);
		}
	}

	/// <summary>
	/// Sends the "Ken."-prefixed counterpart of Wish_Fulfilled. It matches Ken_Wish_Triggered only
	/// through the type value.
	/// </summary>
	public static void Ken_Wish_Fulfilled (string type) 
	{
		//telemetry of the wish with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["type"] = type;
		dict ["custom"] = "True";
		// The untiered fulfilment event is recorded before GetUserType runs.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Wish.Fulfilled", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Wish.Fulfilled.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Wish.Fulfilled.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Wish.Fulfilled.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Ken.Wish.Fulfilled.Trial", dict);
		}
	}
	
	//skipper
	
	public static void Skipper_Activity_Started (string name) 
	{
		//telemetry of the activity with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		// Stored under "name", like every activity method in this class, regardless of the prefix.
		dict ["name"] = name;
		dict ["custom"] = "True";
		// The Skipper methods use the literal "Skipper." prefix on every event name they send.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Skipper.Activity.Started", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		// The fetched tier picks exactly one of the four "Skipper.Activity.Started" suffixes
		// below.
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Skipper.Activity.Started.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Skipper.Activity.Started.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Skipper.Activity.Started.Paid", dict);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Skipper.Activity.Started.Trial", dict);
		}
	}
	
	/// <summary>
	/// Sends the "Skipper."-prefixed counterpart of Activity_HeartBalloonEarned, keyed by activity
	/// name, as the last method in this class.
	/// </summary>
	public static void Skipper_Activity_HeartBalloonEarned (string name) 
	{
		//telemetry of the activity with a dictionary
		System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string> ();
		dict ["name"] = name;
		dict ["custom"] = "True";
		// Sent first, before the tier lookup, as in every other method here.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Skipper.Activity.HeartBalloonEarned", dict);
		
		BDHTelemetryHelper.eUserType userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Skipper.Activity.HeartBalloonEarned.Subscription_Paid", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Skipper.Activity.HeartBalloonEarned.Subscription_Trial", dict);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Skipper.Activity.HeartBalloonEarned.Paid", dict);
		} else {
			// As everywhere in this class, TRIAL and any unmatched tier produce the ".Trial"
			// variant of this event.
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Skipper.Activity.HeartBalloonEarned.Trial", dict);
		}
	}
}
