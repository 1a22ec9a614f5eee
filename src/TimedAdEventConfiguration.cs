/*
 * Configuration for timed ads, stored under the key TimedAdEvents; both the update path and the
 * load path deserialize the JSON into TimedAdEventData.
 */
using TelraTia.Configurations;

public class TimedAdEventConfiguration : SwrveDynamicConfiguration
{
	#region Constants
	private const string FILENAME = "TimedAdEvents";
	#endregion
	                 
	#region Variables
	private TimedAdEventData m_Data;
	#endregion
	
	#region Properties
	protected override string Key
	{
		get
		{
			return FILENAME;
		}		
	}

	/// <summary>
	/// Null until a load or an update supplies JSON.
	/// </summary>
	public TimedAdEventData Data
	{
		get
		{
			return m_Data;
		}
	}
	#endregion

	#region Protected Functions
	protected override void OnSwrveUpdatedJsonFile(TelraTia.JsonUtilities.JSONFile jsonFile)
	{
		// A null file leaves the previous Data untouched.
		if(jsonFile != null)
			m_Data = TelraTia.JsonUtilities.JsonConvert.Deserialize<TimedAdEventData>(jsonFile.ToJson(false));
	}

	protected override void LoadFromJsonFile(TelraTia.JsonUtilities.JSONFile configuration)
	{
        if (configuration != null)
		    m_Data = TelraTia.JsonUtilities.JsonConvert.Deserialize<TimedAdEventData>(configuration.ToJson(false));
	}
	#endregion
	
	#region Data Structure
	/// <summary>
	/// ValidLocations and LocationKey feed TimedAdDisplayer; CooldownTime feeds
	/// AdTimedEventHandler.
	/// </summary>
	public class TimedAdEventData
	{
		public string[] ValidLocations;
		public string LocationKey;
		public float CooldownTime;
		public bool Enabled;
	}		
	#endregion		
}
