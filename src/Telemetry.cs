/*
 * Sends interface events to LandanoTelemetry.LogEvent as a named event plus a string-to-string
 * dictionary of fields. The events cover first-time-user steps, information nodes, rooms, the
 * heart gauge, heart balloons and the character tray. The three FTUX methods send one event each.
 * Every other method sends a base event first, then calls BDHTelemetryHelper.GetUserType and sends
 * a second event named after the base plus one tier suffix: Subscription_Paid, Subscription_Trial,
 * Paid or Trial. Both events in a call are given the same dictionary instance. The tier is looked
 * up on each call and is not cached, so a tier change shows from the next event on.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Telemetry;

public static partial class Telemetry
{
	 /// <summary>
	 /// Every method in this class sends its events through LandanoTelemetry.LogEvent with a fresh
	 /// dictionary per call, so callers share no state and each call is independent of the others.
	 /// </summary>
	 public static void FTUX_Steps(string step){
		// The step string is stored as given. The dictionary indexer accepts a null value, so a
		// null step reaches LogEvent as a null field instead of failing here.
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["step"] =  step;
		// The flag is the string "True" and not a boolean, because the dictionary holds only
		// strings. Every event built in this class carries this key.
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("FTUX.Steps", data);
	}
	 /// <summary>
	 /// Sends one event with only the custom flag. Unlike the methods from InformationNodes_Tapped
	 /// onward, no tier-suffixed copy is sent.
	 /// </summary>
	 public static void FTUX_Started(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("FTUX.Started", data);
	}
	 /// <summary>
	 /// Same shape as FTUX_Started under a different event name. There is no tier lookup, so these
	 /// events cannot be split by tier from their names.
	 /// </summary>
	 public static void FTUX_Completed(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("FTUX.Completed", data);
	}
	 public static void InformationNodes_Tapped(string name){
		Dictionary<string,string> data = new Dictionary<string,string>();
		// The tapped node's name is sent under the key "name". It goes into both the base event
		// and the tier event below.
		data["name"] =  name;
		data["custom"] =  "True";
		// The base event is sent before the tier lookup, so it is recorded once per call whichever
		// tier branch runs next. If GetUserType throws, the base event has already been sent and
		// no tier event follows.
		LandanoTelemetry.LogEvent("InformationNodes.Tapped", data);
		// The TRIAL starting value is overwritten on the next line, so the tier that is reported
		// comes entirely from GetUserType.
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		// The checks run in the order SUBSCRIPTION_PAID, SUBSCRIPTION_TRIAL, PAID, and exactly one
		// suffixed event is sent per call. Any other result, TRIAL or any other member of
		// eUserType, falls to the final else and is reported as Trial.
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			// The suffixed event reuses the same data dictionary, so its name and custom fields
			// match the base event.
			LandanoTelemetry.LogEvent ("InformationNodes.Tapped.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("InformationNodes.Tapped.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("InformationNodes.Tapped.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("InformationNodes.Tapped.Trial", data);
		}
	}
	 /// <summary>
	 /// Example: Room_Tapped("Kitchen") for a PAID user sends Room.Tapped and then
	 /// Room.Tapped.Paid, each with name=Kitchen and custom=True.
	 /// </summary>
	 public static void Room_Tapped(string name){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["name"] =  name;
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("Room.Tapped", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("Room.Tapped.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("Room.Tapped.Trial", data);
		}
	}
	 /// <summary>
	 /// The fixed-room methods put the room into the event name instead of a name field. For a
	 /// SUBSCRIPTION_TRIAL user this sends Room.Tapped.RoomRalvovikBedroom and then
	 /// Room.Tapped.RoomRalvovikBedroom.Subscription_Trial.
	 /// </summary>
	 public static void Room_Tapped_RoomRalvovikBedroom(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("Room.Tapped.RoomRalvovikBedroom", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomRalvovikBedroom.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomRalvovikBedroom.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomRalvovikBedroom.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomRalvovikBedroom.Trial", data);
		}
	}
	 /// <summary>
	 /// Each base name and its four suffixed names are written out as separate literals. When
	 /// copying this method for another room, change all five strings together so they keep the
	 /// same prefix.
	 /// </summary>
	 public static void Room_Tapped_RoomKitchen(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("Room.Tapped.RoomKitchen", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomKitchen.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomKitchen.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomKitchen.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomKitchen.Trial", data);
		}
	}
	 /// <summary>
	 /// A typo in one branch's literal would affect only users of that tier. Keep each suffixed
	 /// string's prefix the same as the base event name above.
	 /// </summary>
	 public static void Room_Tapped_RoomBathroom(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("Room.Tapped.RoomBathroom", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomBathroom.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomBathroom.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomBathroom.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomBathroom.Trial", data);
		}
	}
	 /// <summary>
	 /// Only reports the tap. Nothing here reads or changes any room state, and the room is
	 /// identified by the event name alone.
	 /// </summary>
	 public static void Room_Tapped_RoomLivingRoom(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("Room.Tapped.RoomLivingRoom", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomLivingRoom.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomLivingRoom.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomLivingRoom.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomLivingRoom.Trial", data);
		}
	}
	 /// <summary>
	 /// For a SUBSCRIPTION_PAID user this sends Room.Tapped.RoomRoofTerrace followed by
	 /// Room.Tapped.RoomRoofTerrace.Subscription_Paid.
	 /// </summary>
	 public static void Room_Tapped_RoomRoofTerrace(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("Room.Tapped.RoomRoofTerrace", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomRoofTerrace.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomRoofTerrace.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomRoofTerrace.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomRoofTerrace.Trial", data);
		}
	}
	 /// <summary>
	 /// Each call sends two LogEvent calls. One call adds one to the RoomStudy base count and one
	 /// to exactly one of the four tier counts.
	 /// </summary>
	 public static void Room_Tapped_RoomStudy(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("Room.Tapped.RoomStudy", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomStudy.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomStudy.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomStudy.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("Room.Tapped.RoomStudy.Trial", data);
		}
	}
	 /// <summary>
	 /// Takes no arguments and sends only the custom flag. The event records that the gauge filled
	 /// and the user's tier, nothing about the gauge's value.
	 /// </summary>
	 public static void HeartGauge_Filled(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("HeartGauge.Filled", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("HeartGauge.Filled.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("HeartGauge.Filled.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("HeartGauge.Filled.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("HeartGauge.Filled.Trial", data);
		}
	}
	 /// <summary>
	 /// The location argument is stored under the key "location". The base event name uses dots
	 /// throughout: HeartGauge.Gift.Tapped.
	 /// </summary>
	 public static void HeartGauge_Gift_Tapped(string location){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["location"] =  location;
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("HeartGauge.Gift.Tapped", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("HeartGauge.Gift.Tapped.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("HeartGauge.Gift.Tapped.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("HeartGauge.Gift.Tapped.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("HeartGauge.Gift.Tapped.Trial", data);
		}
	}
	 /// <summary>
	 /// This event name uses an underscore, HeartGauge.Gift_Received, unlike
	 /// HeartGauge.Gift.Tapped, so matching on the prefix HeartGauge.Gift. does not find these
	 /// events. Example: a PAID user receiving item "Hat" sends HeartGauge.Gift_Received and
	 /// HeartGauge.Gift_Received.Paid, both with item=Hat.
	 /// </summary>
	 public static void HeartGauge_Gift_Received(string item){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["item"] =  item;
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("HeartGauge.Gift_Received", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("HeartGauge.Gift_Received.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("HeartGauge.Gift_Received.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("HeartGauge.Gift_Received.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("HeartGauge.Gift_Received.Trial", data);
		}
	}
	 /// <summary>
	 /// This method and HeartBalloon_Tapped both take a location and store it under the same key,
	 /// "location". Their fields therefore line up by location.
	 /// </summary>
	 public static void HeartBalloon_Presented(string location){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["location"] =  location;
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("HeartBalloon.Presented", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("HeartBalloon.Presented.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("HeartBalloon.Presented.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("HeartBalloon.Presented.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("HeartBalloon.Presented.Trial", data);
		}
	}
	 /// <summary>
	 /// Sends the same fields as HeartBalloon_Presented and differs only in event name. For a
	 /// SUBSCRIPTION_TRIAL user the pair is HeartBalloon.Tapped and
	 /// HeartBalloon.Tapped.Subscription_Trial.
	 /// </summary>
	 public static void HeartBalloon_Tapped(string location){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["location"] =  location;
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("HeartBalloon.Tapped", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("HeartBalloon.Tapped.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("HeartBalloon.Tapped.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("HeartBalloon.Tapped.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("HeartBalloon.Tapped.Trial", data);
		}
	}
	 /// <summary>
	 /// Takes no arguments and records only that the tray was tapped, plus the tier, through the
	 /// same two-event pattern.
	 /// </summary>
	 public static void CharacterTray_Tapped(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("CharacterTray.Tapped", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Tapped.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("CharacterTray.Tapped.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Tapped.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("CharacterTray.Tapped.Trial", data);
		}
	}
	 /// <summary>
	 /// The selected character goes in the name field, so the event name stays
	 /// CharacterTray.Character_Selected whichever character is chosen. The tier event adds only
	 /// the tier suffix.
	 /// </summary>
	 public static void CharacterTray_Character_Selected(string name){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["name"] =  name;
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("CharacterTray.Character_Selected", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Trial", data);
		}
	}
	 /// <summary>
	 /// Per-character methods send no name field, so telling characters apart relies entirely on
	 /// the event-name suffix, for example CharacterTray.Character_Selected.Ralvovik.Trial.
	 /// </summary>
	 public static void CharacterTray_Character_Selected_Ralvovik(){
		// For a PAID user this sends CharacterTray.Character_Selected.Ralvovik and then
		// CharacterTray.Character_Selected.Ralvovik.Paid, each carrying only custom=True.
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("CharacterTray.Character_Selected.Ralvovik", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Ralvovik.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Ralvovik.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Ralvovik.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Ralvovik.Trial", data);
		}
	}
	 /// <summary>
	 /// This method does not call CharacterTray_Character_Selected. A selection reported only
	 /// through it never appears under the generic event name.
	 /// </summary>
	 public static void CharacterTray_Character_Selected_Ken(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("CharacterTray.Character_Selected.Ken", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Ken.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Ken.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Ken.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Ken.Trial", data);
		}
	}
	 /// <summary>
	 /// For a SUBSCRIPTION_PAID user this sends CharacterTray.Character_Selected.Skipper followed
	 /// by CharacterTray.Character_Selected.Skipper.Subscription_Paid.
	 /// </summary>
	 public static void CharacterTray_Character_Selected_Skipper(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("CharacterTray.Character_Selected.Skipper", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Skipper.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Skipper.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Skipper.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Skipper.Trial", data);
		}
	}
	 /// <summary>
	 /// A user whose tier is TRIAL gets CharacterTray.Character_Selected.Stacie.Trial. Any tier
	 /// value the three checks do not match produces the same name.
	 /// </summary>
	 public static void CharacterTray_Character_Selected_Stacie(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("CharacterTray.Character_Selected.Stacie", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Stacie.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Stacie.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Stacie.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Stacie.Trial", data);
		}
	}
	 /// <summary>
	 /// The dictionary is built fresh on each call and holds only the custom flag, so both Chelsea
	 /// events carry that single field.
	 /// </summary>
	 public static void CharacterTray_Character_Selected_Chelsea(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("CharacterTray.Character_Selected.Chelsea", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Chelsea.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Chelsea.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Chelsea.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Chelsea.Trial", data);
		}
	}
	 /// <summary>
	 /// GetUserType runs after the base event. The base Teresa event is sent even if the tier
	 /// lookup then throws, and in that case no suffixed event follows.
	 /// </summary>
	 public static void CharacterTray_Character_Selected_Teresa(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("CharacterTray.Character_Selected.Teresa", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Teresa.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Teresa.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Teresa.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Teresa.Trial", data);
		}
	}
	 /// <summary>
	 /// Each call sends exactly two events, the base Nikki event and one of the four tier-suffixed
	 /// names.
	 /// </summary>
	 public static void CharacterTray_Character_Selected_Nikki(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("CharacterTray.Character_Selected.Nikki", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Nikki.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Nikki.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Nikki.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Nikki.Trial", data);
		}
	}
	 /// <summary>
	 /// The last per-character method. Another character can follow the same pattern: one base name
	 /// plus four tier-suffixed literals sharing its prefix.
	 /// </summary>
	 public static void CharacterTray_Character_Selected_Renee(){
		Dictionary<string,string> data = new Dictionary<string,string>();
		data["custom"] =  "True";
		LandanoTelemetry.LogEvent("CharacterTray.Character_Selected.Renee", data);
		var userType = BDHTelemetryHelper.eUserType.TRIAL;
		userType = BDHTelemetryHelper.GetUserType ();
		if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Renee.Subscription_Paid", data);
		} else if (userType == BDHTelemetryHelper.eUserType.SUBSCRIPTION_TRIAL) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Renee.Subscription_Trial", data);
		} else if (userType == BDHTelemetryHelper.eUserType.PAID) {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Renee.Paid", data);
		} else {
			LandanoTelemetry.LogEvent ("CharacterTray.Character_Selected.Renee.Trial", data);
		}
	}
}
