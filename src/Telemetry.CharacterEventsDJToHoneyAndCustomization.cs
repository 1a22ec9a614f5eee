/*
 * Reports gameplay, photo, purchase-funnel and room-customization events to LandanoTelemetry, two
 * events per call. Each public method builds a fresh string dictionary with its arguments plus a
 * "custom" flag and logs a base event under a dotted name. It then asks TORROFENTelemetryHelper
 * for the current user type and logs a second event whose name is the base name plus a user-type
 * suffix. The methods share no fields and have no required call order; every call allocates its
 * own dictionary, so calls never see each other's parameters.
 */
using System.Collections.Generic;

using UnityEngine;


using TelraTia.Telemetry;
using TORROFENTelemetryHelper = BDHTelemetryHelper;



public static partial class Telemetry
{
	/// <summary>
	/// Logs "DJ.Wish.Triggered" with the wish type, then the same event with a suffix for the user
	/// type. For example, a SUBSCRIPTION_TRIAL user calling with "music" produces
	/// "DJ.Wish.Triggered" and then "DJ.Wish.Triggered.Subscription_Trial", both carrying
	/// type=music and custom=True.
	/// </summary>
	public static void DJ_Wish_Triggered(string type)
	{
		// A new dictionary per call means the parameters of one event never carry over into the
		// next call.
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["type"] = type;
		// The flag is the string "True", not a bool, because the dictionary holds only strings;
		// every method in this class sets it the same way.
		param["custom"] = "True";
		// The base event is logged before the user type is read, so it is already sent if
		// GetUserType throws.
		LandanoTelemetry.LogEvent("DJ.Wish.Triggered", param, false);

		// The value from GetUserType replaces the initial TRIAL before any comparison, so the
		// branch below depends only on that call's result.
		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		// Exactly one branch runs, so each call logs exactly one suffixed event in addition to the
		// base event.
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("DJ.Wish.Triggered.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("DJ.Wish.Triggered.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("DJ.Wish.Triggered.Paid", param, false);
		}
		else
		{
			// The else branch covers TRIAL and also any user type not tested above, so an
			// unexpected value is reported with the ".Trial" suffix.
			LandanoTelemetry.LogEvent("DJ.Wish.Triggered.Trial", param, false);
		}
	}
	/// <summary>
	/// Same two-event pattern as DJ_Wish_Triggered, with the base name "DJ.Wish.Fulfilled" and the
	/// wish type under the "type" key.
	/// </summary>
	public static void DJ_Wish_Fulfilled(string type)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["type"] = type;
		param["custom"] = "True";
		// The same dictionary instance is passed to both LogEvent calls in this method, so both
		// events carry identical parameters.
		LandanoTelemetry.LogEvent("DJ.Wish.Fulfilled", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("DJ.Wish.Fulfilled.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("DJ.Wish.Fulfilled.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("DJ.Wish.Fulfilled.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("DJ.Wish.Fulfilled.Trial", param, false);
		}
	}
	/// <summary>
	/// Activity events key their argument as "name", where the wish events use "type"; anything
	/// reading these events must match on the right key. Logs "Rookie.Activity.Started" and then
	/// its user-type variant.
	/// </summary>
	public static void Rookie_Activity_Started(string name)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["name"] = name;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Rookie.Activity.Started", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.Started.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.Started.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.Started.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.Started.Trial", param, false);
		}
	}
	/// <summary>
	/// Logs "Rookie.Activity.HeartBalloonEarned" with the activity name, then the same name with
	/// ".Subscription_Paid", ".Subscription_Trial", ".Paid" or ".Trial" appended according to
	/// GetUserType.
	/// </summary>
	public static void Rookie_Activity_HeartBalloonEarned(string name)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["name"] = name;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Rookie.Activity.HeartBalloonEarned", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.HeartBalloonEarned.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.HeartBalloonEarned.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.HeartBalloonEarned.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.HeartBalloonEarned.Trial", param, false);
		}
	}
	/// <summary>
	/// Logs "Rookie.Activity.Finished" and then its user-type variant; together with Started and
	/// HeartBalloonEarned it forms one set of events keyed by the same "name" parameter.
	/// </summary>
	public static void Rookie_Activity_Finished(string name)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["name"] = name;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Rookie.Activity.Finished", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.Finished.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.Finished.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.Finished.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Rookie.Activity.Finished.Trial", param, false);
		}
	}
	/// <summary>
	/// Logs "Rookie.Wish.Triggered" with the wish type, then the user-type variant chosen by the
	/// same four-way comparison as the DJ methods.
	/// </summary>
	public static void Rookie_Wish_Triggered(string type)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["type"] = type;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Rookie.Wish.Triggered", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Rookie.Wish.Triggered.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Rookie.Wish.Triggered.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Rookie.Wish.Triggered.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Rookie.Wish.Triggered.Trial", param, false);
		}
	}
	/// <summary>
	/// Logs "Rookie.Wish.Fulfilled" and its user-type variant; a PAID user calling with "snack"
	/// yields "Rookie.Wish.Fulfilled" and "Rookie.Wish.Fulfilled.Paid".
	/// </summary>
	public static void Rookie_Wish_Fulfilled(string type)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["type"] = type;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Rookie.Wish.Fulfilled", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Rookie.Wish.Fulfilled.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Rookie.Wish.Fulfilled.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Rookie.Wish.Fulfilled.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Rookie.Wish.Fulfilled.Trial", param, false);
		}
	}
	
	/// <summary>
	/// Honey activity events follow the Rookie ones exactly, with "Honey" as the first segment of
	/// every event name and the activity passed under "name".
	/// </summary>
	public static void Honey_Activity_Started(string name)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["name"] = name;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Honey.Activity.Started", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Honey.Activity.Started.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Honey.Activity.Started.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Honey.Activity.Started.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Honey.Activity.Started.Trial", param, false);
		}
	}
	/// <summary>
	/// Logs "Honey.Activity.HeartBalloonEarned" with the activity name, then the same name with the
	/// user-type suffix.
	/// </summary>
	public static void Honey_Activity_HeartBalloonEarned(string name)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["name"] = name;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Honey.Activity.HeartBalloonEarned", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Honey.Activity.HeartBalloonEarned.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Honey.Activity.HeartBalloonEarned.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Honey.Activity.HeartBalloonEarned.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Honey.Activity.HeartBalloonEarned.Trial", param, false);
		}
	}
	/// <summary>
	/// Logs "Honey.Activity.Finished" and its user-type variant, two events per call.
	/// </summary>
	public static void Honey_Activity_Finished(string name)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["name"] = name;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Honey.Activity.Finished", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Honey.Activity.Finished.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Honey.Activity.Finished.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Honey.Activity.Finished.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Honey.Activity.Finished.Trial", param, false);
		}
	}
	/// <summary>
	/// Logs "Honey.Wish.Triggered" with the wish type under "type", then the user-type variant.
	/// </summary>
	public static void Honey_Wish_Triggered(string type)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["type"] = type;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Honey.Wish.Triggered", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Honey.Wish.Triggered.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Honey.Wish.Triggered.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Honey.Wish.Triggered.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Honey.Wish.Triggered.Trial", param, false);
		}
	}
	/// <summary>
	/// Logs "Honey.Wish.Fulfilled" and its user-type variant; an unrecognized user type falls
	/// through to ".Trial".
	/// </summary>
	public static void Honey_Wish_Fulfilled(string type)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["type"] = type;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Honey.Wish.Fulfilled", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Honey.Wish.Fulfilled.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Honey.Wish.Fulfilled.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Honey.Wish.Fulfilled.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Honey.Wish.Fulfilled.Trial", param, false);
		}
	}

	/// <summary>
	/// Takes no argument, so the dictionary holds only custom=True; it still logs "Photo.Taken" and
	/// then a user-type variant such as "Photo.Taken.Paid".
	/// </summary>
	public static void Photo_Taken()
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("Photo.Taken", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("Photo.Taken.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("Photo.Taken.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("Photo.Taken.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("Photo.Taken.Trial", param, false);
		}
	}

	/// <summary>
	/// The event name here has a single segment, so the variants are
	/// "PurchaseFunnel.Subscription_Paid", "PurchaseFunnel.Subscription_Trial",
	/// "PurchaseFunnel.Paid" and "PurchaseFunnel.Trial"; the caller's location goes under
	/// "location".
	/// </summary>
	public static void PurchaseFunnel(string location)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["location"] = location;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("PurchaseFunnel", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("PurchaseFunnel.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("PurchaseFunnel.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("PurchaseFunnel.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("PurchaseFunnel.Trial", param, false);
		}
	}

	/// <summary>
	/// Logs "CustomizationIcon.Tapped" with the tap location, then its user-type variant.
	/// </summary>
	public static void CustomizationIcon_Tapped(string location)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["location"] = location;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("CustomizationIcon.Tapped", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Tapped.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Tapped.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Tapped.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Tapped.Trial", param, false);
		}
	}

	/// <summary>
	/// Underscores inside the category survive into the event name: this logs
	/// "CustomizationIcon.Surface_Decorations.Tapped", not a name with a dot between Surface and
	/// Decorations.
	/// </summary>
	public static void CustomizationIcon_Surface_Decorations_Tapped(string location)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["location"] = location;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("CustomizationIcon.Surface_Decorations.Tapped", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Surface_Decorations.Tapped.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Surface_Decorations.Tapped.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Surface_Decorations.Tapped.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Surface_Decorations.Tapped.Trial", param, false);
		}
	}

	/// <summary>
	/// Logs "CustomizationIcon.Wall_Decorations.Tapped" with the location; the category keeps its
	/// underscore while the other segments are joined by dots.
	/// </summary>
	public static void CustomizationIcon_Wall_Decorations_Tapped(string location)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["location"] = location;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Decorations.Tapped", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Decorations.Tapped.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Decorations.Tapped.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Decorations.Tapped.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Decorations.Tapped.Trial", param, false);
		}
	}

	/// <summary>
	/// Logs "CustomizationIcon.Paint.Tapped" and its user-type variant, with the location as the
	/// only argument-based parameter.
	/// </summary>
	public static void CustomizationIcon_Paint_Tapped(string location)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["location"] = location;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("CustomizationIcon.Paint.Tapped", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Paint.Tapped.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Paint.Tapped.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Paint.Tapped.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Paint.Tapped.Trial", param, false);
		}
	}

	/// <summary>
	/// Logs "CustomizationIcon.Wall_Paper.Tapped", again keeping the underscore inside the category
	/// segment, then the user-type variant.
	/// </summary>
	public static void CustomizationIcon_Wall_Paper_Tapped(string location)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["location"] = location;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Paper.Tapped", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Paper.Tapped.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Paper.Tapped.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Paper.Tapped.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Paper.Tapped.Trial", param, false);
		}
	}

	/// <summary>
	/// The Selected methods take two arguments, so their events carry three parameters: location,
	/// item and custom. A PAID user choosing "lamp" at "bedroom" yields
	/// "CustomizationIcon.Surface_Decorations.Selected" and then
	/// "CustomizationIcon.Surface_Decorations.Selected.Paid".
	/// </summary>
	public static void CustomizationIcon_Surface_Decorations_Selected(string location, string item)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["location"] = location;
		// The keys are fixed literals, so the indexer never throws on a key; a null item is stored
		// as a null value, which a Dictionary allows.
		param["item"] = item;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("CustomizationIcon.Surface_Decorations.Selected", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Surface_Decorations.Selected.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Surface_Decorations.Selected.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Surface_Decorations.Selected.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Surface_Decorations.Selected.Trial", param, false);
		}
	}

	/// <summary>
	/// Logs "CustomizationIcon.Wall_Decorations.Selected" with location and item, then the
	/// user-type variant.
	/// </summary>
	public static void CustomizationIcon_Wall_Decorations_Selected(string location, string item)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["location"] = location;
		param["item"] = item;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Decorations.Selected", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Decorations.Selected.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Decorations.Selected.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Decorations.Selected.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Decorations.Selected.Trial", param, false);
		}
	}

	/// <summary>
	/// Logs "CustomizationIcon.Paint.Selected" with location and item, then the user-type variant
	/// chosen by GetUserType.
	/// </summary>
	public static void CustomizationIcon_Paint_Selected(string location, string item)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["location"] = location;
		param["item"] = item;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("CustomizationIcon.Paint.Selected", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Paint.Selected.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Paint.Selected.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Paint.Selected.Paid", param, false);
		}
		else
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Paint.Selected.Trial", param, false);
		}
	}

	/// <summary>
	/// Logs "CustomizationIcon.Wall_Paper.Selected" with location and item. Adding a new event
	/// means repeating this shape: build the dictionary, log the base name, then log one of the
	/// four suffixed names.
	/// </summary>
	public static void CustomizationIcon_Wall_Paper_Selected(string location, string item)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		param["location"] = location;
		param["item"] = item;
		param["custom"] = "True";
		LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Paper.Selected", param, false);

		TORROFENTelemetryHelper.eUserType m_UserType = TORROFENTelemetryHelper.eUserType.TRIAL;
		m_UserType = TORROFENTelemetryHelper.GetUserType();
		if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Paper.Selected.Subscription_Paid", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Paper.Selected.Subscription_Trial", param, false);
		}
		else if(m_UserType == TORROFENTelemetryHelper.eUserType.PAID)
		{
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Paper.Selected.Paid", param, false);
		}
		else
		{
			// As in every method here, TRIAL and any other unmatched user type end in this
			// ".Trial" event.
			LandanoTelemetry.LogEvent("CustomizationIcon.Wall_Paper.Selected.Trial", param, false);
		}
	}
}
