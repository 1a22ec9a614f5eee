/*
 * Records character gameplay events to telemetry, logging each one twice: first under a base event
 * name, then under that name with a suffix chosen by the current user type. Each method builds a
 * new string dictionary that holds the caller's argument under "name" or "type" and sets "custom"
 * to "True". It logs the base event, asks BDHTelemetryHelper.GetUserType for the user type, and
 * logs the suffixed event with the same dictionary. Nothing is stored between calls, so the
 * methods can be called in any order and any number of times. Renee, Daisy, Blissa and Taffy each
 * have activity and wish methods, while DJ has only the three activity methods.
 */
using UnityEngine;
using System.Collections.Generic;

public static partial class Telemetry
{
	/// <summary>
	/// Logs "Renee.Activity.Started" and then one user-type variant, passing name through
	/// unchanged. For example, called with "Drawing" for a PAID user, it emits
	/// "Renee.Activity.Started" and then "Renee.Activity.Started.Paid", and both carry name=Drawing
	/// and custom=True.
	/// </summary>
	public static void Renee_Activity_Started (string name)
	{
		// A new dictionary on each call keeps payloads from carrying over between events. The keys
		// are literals, so only a value can be null, and Dictionary accepts null values, so a null
		// name is stored rather than throwing.
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		// The flag is the string "True" rather than a bool because the payload maps strings to
		// strings; every method below sets this same entry.
		blob ["custom"] = "True";
		// The base event is logged before the user type is looked up, so it is recorded even if
		// GetUserType throws, and in that case no suffixed event follows.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.Started", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		// GetUserType is called on each event and its result is not kept here, so the suffix
		// follows whatever it returns at the moment of the call.
		user_type = BDHTelemetryHelper.GetUserType ();
		// The tests run in the order SUBSCRIPTION_PAID, SUBSCRIPTION_TRIAL, PAID, then fall
		// through to the else arm, so each call logs exactly one suffixed event.
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.Started.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.Started.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.Started.Paid", blob);
		} else {
			// The else arm takes TRIAL and also any eUserType value other than the three tested
			// above, so every such value is logged with the ".Trial" suffix.
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.Started.Trial", blob);
		}
	}

	/// <summary>
	/// Logs the heart balloon pair for the named activity. With a SUBSCRIPTION_TRIAL user it emits
	/// "Renee.Activity.HeartBalloonEarned" and then
	/// "Renee.Activity.HeartBalloonEarned.Subscription_Trial".
	/// </summary>
	public static void Renee_Activity_HeartBalloonEarned (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.HeartBalloonEarned", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.HeartBalloonEarned.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.HeartBalloonEarned.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.HeartBalloonEarned.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.HeartBalloonEarned.Trial", blob);
		}
	}

	/// <summary>
	/// Uses the same "name" key and suffix scheme as Renee_Activity_Started, so the two events line
	/// up field for field. Nothing here checks that a start was logged first, and repeated calls
	/// log repeated events.
	/// </summary>
	public static void Renee_Activity_Finished (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.Finished", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.Finished.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.Finished.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.Finished.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Activity.Finished.Trial", blob);
		}
	}

	/// <summary>
	/// Wish methods put their argument under "type" instead of "name", which is the only payload
	/// difference from the activity methods. With a TRIAL user it logs "Renee.Wish.Triggered" and
	/// then "Renee.Wish.Triggered.Trial".
	/// </summary>
	public static void Renee_Wish_Triggered (string type)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["type"] = type;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Wish.Triggered", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Wish.Triggered.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Wish.Triggered.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Wish.Triggered.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Wish.Triggered.Trial", blob);
		}
	}

	/// <summary>
	/// Pairs with Renee_Wish_Triggered under the same "type" key. Both events of one call get the
	/// same dictionary object, so the base and suffixed events report identical fields.
	/// </summary>
	public static void Renee_Wish_Fulfilled (string type)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["type"] = type;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Wish.Fulfilled", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Wish.Fulfilled.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Wish.Fulfilled.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Wish.Fulfilled.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Renee.Wish.Fulfilled.Trial", blob);
		}
	}

	/// <summary>
	/// Daisy's methods follow Renee's scheme with the prefix changed to "Daisy". A
	/// SUBSCRIPTION_PAID caller gets "Daisy.Activity.Started" and then
	/// "Daisy.Activity.Started.Subscription_Paid".
	/// </summary>
	public static void Daisy_Activity_Started (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		// Event names are written out in full in all five LogEvent calls of each method, so a
		// change to a prefix or action name must be made in every one of them to keep the base and
		// suffixed names matching.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.Started", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.Started.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.Started.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.Started.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.Started.Trial", blob);
		}
	}

	/// <summary>
	/// Takes the activity name like the other Activity methods and logs the heart balloon pair for
	/// Daisy. A PAID user yields "Daisy.Activity.HeartBalloonEarned" and then
	/// "Daisy.Activity.HeartBalloonEarned.Paid".
	/// </summary>
	public static void Daisy_Activity_HeartBalloonEarned (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.HeartBalloonEarned", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.HeartBalloonEarned.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.HeartBalloonEarned.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.HeartBalloonEarned.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.HeartBalloonEarned.Trial", blob);
		}
	}

	/// <summary>
	/// Ends the Daisy activity sequence with the same "name" key as the start and heart balloon
	/// events, so all three can be grouped by the same field value.
	/// </summary>
	public static void Daisy_Activity_Finished (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		// If LogEvent throws here, the user type is never queried and no suffixed event is sent
		// for this call.
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.Finished", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.Finished.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.Finished.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.Finished.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Activity.Finished.Trial", blob);
		}
	}

	/// <summary>
	/// Logs a Daisy wish under the "type" key. A SUBSCRIPTION_TRIAL user produces
	/// "Daisy.Wish.Triggered" and then "Daisy.Wish.Triggered.Subscription_Trial".
	/// </summary>
	public static void Daisy_Wish_Triggered (string type)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["type"] = type;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Wish.Triggered", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Wish.Triggered.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Wish.Triggered.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Wish.Triggered.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Wish.Triggered.Trial", blob);
		}
	}

	/// <summary>
	/// Records that a Daisy wish was fulfilled, using the same two-event pattern and "type" key as
	/// Daisy_Wish_Triggered.
	/// </summary>
	public static void Daisy_Wish_Fulfilled (string type)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		// Wish payloads hold "type" and "custom" only, and no "name" entry, so anything grouping
		// Daisy events by "name" will not find it on wish events.
		blob ["type"] = type;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Wish.Fulfilled", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Wish.Fulfilled.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Wish.Fulfilled.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Wish.Fulfilled.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Daisy.Wish.Fulfilled.Trial", blob);
		}
	}

	/// <summary>
	/// Blissa's methods repeat the scheme with the prefix "Blissa". A TRIAL user called with any
	/// name logs "Blissa.Activity.Started" and then "Blissa.Activity.Started.Trial".
	/// </summary>
	public static void Blissa_Activity_Started (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		// The argument is stored as given: this code does no trimming or validation, so an empty
		// string is logged as an empty name.
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.Started", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.Started.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.Started.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.Started.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.Started.Trial", blob);
		}
	}

	/// <summary>
	/// Logs the Blissa heart balloon pair keyed by activity name. With SUBSCRIPTION_PAID the second
	/// event is "Blissa.Activity.HeartBalloonEarned.Subscription_Paid".
	/// </summary>
	public static void Blissa_Activity_HeartBalloonEarned (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.HeartBalloonEarned", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.HeartBalloonEarned.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.HeartBalloonEarned.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.HeartBalloonEarned.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.HeartBalloonEarned.Trial", blob);
		}
	}

	/// <summary>
	/// Closes a Blissa activity with the Finished pair. The suffix comes from the user type at this
	/// moment, which may differ from the one in effect when the matching start was logged.
	/// </summary>
	public static void Blissa_Activity_Finished (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.Finished", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.Finished.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.Finished.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.Finished.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Activity.Finished.Trial", blob);
		}
	}

	/// <summary>
	/// Logs a Blissa wish under "type". A PAID user gets "Blissa.Wish.Triggered" and then
	/// "Blissa.Wish.Triggered.Paid".
	/// </summary>
	public static void Blissa_Wish_Triggered (string type)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["type"] = type;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Wish.Triggered", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Wish.Triggered.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Wish.Triggered.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Wish.Triggered.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Wish.Triggered.Trial", blob);
		}
	}

	/// <summary>
	/// Fulfilled counterpart of Blissa_Wish_Triggered, with the same key and suffix rules.
	/// </summary>
	public static void Blissa_Wish_Fulfilled (string type)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["type"] = type;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Wish.Fulfilled", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		// The user type is looked up again here rather than passed in, so callers never supply it
		// and cannot override the suffix.
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Wish.Fulfilled.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Wish.Fulfilled.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Wish.Fulfilled.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Blissa.Wish.Fulfilled.Trial", blob);
		}
	}

	/// <summary>
	/// Taffy's methods use the prefix "Taffy". With SUBSCRIPTION_TRIAL, it logs
	/// "Taffy.Activity.Started" and then "Taffy.Activity.Started.Subscription_Trial".
	/// </summary>
	public static void Taffy_Activity_Started (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.Started", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.Started.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.Started.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.Started.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.Started.Trial", blob);
		}
	}

	/// <summary>
	/// Logs the Taffy heart balloon pair. Each call logs once even when it repeats the same name,
	/// because this code does no de-duplication.
	/// </summary>
	public static void Taffy_Activity_HeartBalloonEarned (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.HeartBalloonEarned", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.HeartBalloonEarned.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.HeartBalloonEarned.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.HeartBalloonEarned.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.HeartBalloonEarned.Trial", blob);
		}
	}

	/// <summary>
	/// Finished pair for a Taffy activity, keyed by the same "name" as Taffy_Activity_Started and
	/// Taffy_Activity_HeartBalloonEarned.
	/// </summary>
	public static void Taffy_Activity_Finished (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.Finished", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.Finished.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.Finished.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.Finished.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Activity.Finished.Trial", blob);
		}
	}

	/// <summary>
	/// Taffy wish event under "type". Any user type outside the three tested ones ends with
	/// "Taffy.Wish.Triggered.Trial".
	/// </summary>
	public static void Taffy_Wish_Triggered (string type)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["type"] = type;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Wish.Triggered", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		// Each method calls GetUserType once and uses that single value for every branch test, so
		// the suffix cannot change partway through one call.
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Wish.Triggered.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Wish.Triggered.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Wish.Triggered.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Wish.Triggered.Trial", blob);
		}
	}

	/// <summary>
	/// Fulfilled counterpart of Taffy_Wish_Triggered. A SUBSCRIPTION_PAID user gets
	/// "Taffy.Wish.Fulfilled" and then "Taffy.Wish.Fulfilled.Subscription_Paid".
	/// </summary>
	public static void Taffy_Wish_Fulfilled (string type)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["type"] = type;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Wish.Fulfilled", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Wish.Fulfilled.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Wish.Fulfilled.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Wish.Fulfilled.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("Taffy.Wish.Fulfilled.Trial", blob);
		}
	}

	/// <summary>
	/// DJ's methods use the prefix "DJ" and have no wish counterparts. A PAID user with any name
	/// logs "DJ.Activity.Started" and then "DJ.Activity.Started.Paid".
	/// </summary>
	public static void DJ_Activity_Started (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.Started", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.Started.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.Started.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			// PAID is tested after both subscription values, so only a user type equal to PAID
			// itself reaches this branch.
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.Started.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.Started.Trial", blob);
		}
	}

	/// <summary>
	/// Logs the DJ heart balloon pair keyed by activity name. A TRIAL user gets
	/// "DJ.Activity.HeartBalloonEarned" and then "DJ.Activity.HeartBalloonEarned.Trial".
	/// </summary>
	public static void DJ_Activity_HeartBalloonEarned (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.HeartBalloonEarned", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.HeartBalloonEarned.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.HeartBalloonEarned.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.HeartBalloonEarned.Paid", blob);
		} else {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.HeartBalloonEarned.Trial", blob);
		}
	}

	/// <summary>
	/// Last of the DJ activity methods. It logs "DJ.Activity.Finished" and one suffixed copy,
	/// following the same order and fallthrough rules as every other method here.
	/// </summary>
	public static void DJ_Activity_Finished (string name)
	{
		Dictionary<string,string> blob = new Dictionary<string,string> ();
		blob ["name"] = name;
		blob ["custom"] = "True";
		TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.Finished", blob);
		BDHTelemetryHelper.eUserType user_type = BDHTelemetryHelper.eUserType.TRIAL;
		user_type = BDHTelemetryHelper.GetUserType ();
		if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.Finished.Subscription_Paid", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.Finished.Subscription_Trial", blob);
		} else if (user_type == BDHTelemetryHelper.eUserType.PAID) {
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.Finished.Paid", blob);
		} else {
			// Like every else arm here, this also covers TRIAL and any unlisted user type, so
			// ".Trial" counts include users the three tests did not match.
			TelraTia.Telemetry.LandanoTelemetry.LogEvent ("DJ.Activity.Finished.Trial", blob);
		}
	}

}
