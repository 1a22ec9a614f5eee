/*
 * Persists game state as JSON files in a "SaveFiles" folder under the app's persistent data path,
 * and falls back to default files bundled as Resources text assets. The per-kind public methods
 * all route through the private SaveFile, LoadFile and DeleteFile, picking the file by a fixed
 * name or a caller's key. While a major life event is active, files are read and written in a
 * per-event subfolder. Each folder has a BackupSaves copy that is refreshed whenever a device file
 * parses. Init must run first, since it sets the base path and builds the folder tree that
 * SaveFile writes into.
 */
using UnityEngine;

using System;

using System.IO;
using System.Collections;

using Newtonsoft.Json;
using TelraTia.JsonUtilities;
using TelraTia.Extensions;

using Pelsavia.LifeEvents;

public class BDHSaveManagerService : MonoBehaviour {
   	private const string JSON_FILE_SUFFIX           = ".json";

   	private const string CHARACTER_SAVE_FILE_NAME   = "CharacterSaveFile";
   	private const string ELEVATOR_SAVE_FILE_NAME   = "ElevatorSaveFile";
   	private const string TRANSFORMATION_SEEN_LIST_SAVE_FILE_NAME   = "TransformationSeenListSaveFile";
   	private const string WISHES_SAVE_FILE_NAME      = "WishesSaveFile";
   	private const string SHARED_KEY_SAVE_FILE_NAME  = "SharedKeysSaveFile";
   	private const string RESTOCKING_SUB_FOLDER_NAME = "RestockingSaveFiles";
   	private const string SAVE_BACKUP_SUB_FOLDER_NAME  = "BackupSaves";

   	private const string BREAK_CHARACTER = "/";

	private const string LOW_END_KEY = "LowEnd";
	private const string IPAD_FILE_SUFFIX  = "Ipad";
	private const string IPHONE_FILE_SUFFIX  = "Iphone";
	private const string GARDEN_SAVE_FILE_NAME = "GardenSaveFile";

	/// <summary>
	/// Both SaveFile and SaveBackupFileToDevice dereference this to check free disk space and show
	/// the low-space popup, so they must not run after OnDestroy has nulled it.
	/// </summary>
	private NativeMemoryWarning m_MemoryWarning = new NativeMemoryWarning();

	/// <summary>
	/// Root of every device save path; it stays null until Init runs.
	/// </summary>
	protected string m_DeviceSaveFilesPath;
	/// <summary>
	/// Resources.Load takes paths without an extension, so default file names get suffixes appended
	/// here rather than ".json".
	/// </summary>
	private string BuiltInResourceLoadPath { get { return "Configs/DefaultSaveFiles/"; } }

	protected void OnDestroy()
   {
      m_MemoryWarning = null;
   }

   public void Init() {
		// File.WriteAllText doesn't create missing directories, so the integrity check must build
		// the folders before any save.
		m_DeviceSaveFilesPath = Path.Combine(Application.persistentDataPath, "SaveFiles");
		FolderStructureIntegrityCheck();
	}

	#region Room Data
	public void SaveRoomData(Room room, Hashtable saveData) {
		SaveFile(room.RoomData.RoomId, saveData);
	}

	public Hashtable LoadRoomData(Room room) {
		return LoadFile(room.RoomData.RoomId);
	}

	/// <summary>
	/// With loadBuiltInFileOnly, the device copy and its backup are skipped, and the result is the
	/// bundled default or an empty table.
	/// </summary>
	public Hashtable LoadRoomData(RoomData roomData, bool loadBuiltInFileOnly = false) {
		return LoadFile(roomData.RoomId, loadBuiltInFileOnly);
	}

	public Hashtable LoadRoomData(string roomId, bool loadBuiltInFileOnly = false) {
		return LoadFile(roomId, loadBuiltInFileOnly);
	}

	public void DeleteRoomData(string roomId) {
		DeleteFile(roomId);
	}
	#endregion

	#region Restocking Room Data
	public Hashtable LoadRestockingRoomData(Room room) {
		return LoadRestockingRoomData(room.RoomData.RoomId);
	}

	public Hashtable LoadRestockingRoomData(string roomId) {
		// Built-ins only: no device copy is consulted, so the result is the bundled restock state
		// from the RestockingSaveFiles subfolder, or an empty table.
		return LoadFile(roomId, true, RESTOCKING_SUB_FOLDER_NAME);
	}
	#endregion

	#region Distributor Data
	public void SaveDistributorData(string key, Hashtable hashtable) {
		SaveFile(key, hashtable);
	}

	/// <summary>
	/// With isRestocking, the same key reads the bundled restock file instead of the player's saved
	/// copy.
	/// </summary>
	public Hashtable LoadDistributorData(string key, bool isRestocking = false) {
		Hashtable hashTable = null;

		if (isRestocking) {
			hashTable = LoadFile(key, true, RESTOCKING_SUB_FOLDER_NAME);
		}
		else {
			hashTable = LoadFile(key);
		}

		return hashTable;
	}
	#endregion

	#region Character Data
	public void SaveCharacterData(Hashtable saveData) {
		SaveFile(CHARACTER_SAVE_FILE_NAME, saveData);
	}

	public Hashtable LoadCharacterData(bool loadBuiltInFileOnly = false) {
		return LoadFile(CHARACTER_SAVE_FILE_NAME, loadBuiltInFileOnly);
	}
	#endregion

	#region Elevator Data
	public void SaveElevatorData(Hashtable saveData) {
		SaveFile(ELEVATOR_SAVE_FILE_NAME, saveData);
	}

	public Hashtable LoadElevatorData(bool loadBuiltInFileOnly = false) {
		return LoadFile(ELEVATOR_SAVE_FILE_NAME, loadBuiltInFileOnly);
	}

	public void DeleteElevatorData() {
		DeleteFile(ELEVATOR_SAVE_FILE_NAME);
	}
	#endregion

	#region Transformation Seen List Data
	public void SaveTransformationSeenList(Hashtable saveData) {
		SaveFile(TRANSFORMATION_SEEN_LIST_SAVE_FILE_NAME, saveData);
	}

	public Hashtable LoadTransformationSeenList() {
		return LoadFile(TRANSFORMATION_SEEN_LIST_SAVE_FILE_NAME);
	}
	#endregion

	#region Wishes Data
	public void SaveWishesData(Hashtable saveData) {
		SaveFile(WISHES_SAVE_FILE_NAME, saveData);
	}

	public Hashtable LoadWishesData() {
		return LoadFile(WISHES_SAVE_FILE_NAME);
	}
	#endregion

	#region Shared Keys Data
	public void SaveSharedKeyData(Hashtable saveData, string key) {
		// LoadFile never returns null, so on first use this starts from an empty container; the
		// whole container is rewritten each time.
		Hashtable containerHashtable = LoadFile(SHARED_KEY_SAVE_FILE_NAME);
		containerHashtable[key] = saveData;

		SaveFile(SHARED_KEY_SAVE_FILE_NAME, containerHashtable);
	}

	public Hashtable LoadSharedKeyData(string key) {
		Hashtable containerHashtable = LoadFile(SHARED_KEY_SAVE_FILE_NAME);
		// The container file holds every shared key. SaveSharedKeyData replaces only the entry of
		// its own key.
		if (containerHashtable.ContainsKey(key)) {
			// The cast throws InvalidCastException if the entry under key isn't a Hashtable.
			return (Hashtable)containerHashtable[key];
		}

		return null;
	}
	#endregion

	#region Garden Data
	public void SaveGardenData(Hashtable hashtable) {
		SaveFile(GARDEN_SAVE_FILE_NAME, hashtable);
	}

	public Hashtable LoadGardenData() {
		Hashtable hashTable = null;
		hashTable = LoadFile(GARDEN_SAVE_FILE_NAME);

		return hashTable;
	}
	#endregion

	#region Internal Mechanisms
	/// <summary>
	/// The recursive delete removes every save file, including backups and life-event folders, and
	/// then the empty folder tree is rebuilt so later saves still find their directories.
	/// </summary>
	public void DeleteDeviceSaveFiles() {
		DirectoryInfo saveFilesDirectory = new DirectoryInfo(m_DeviceSaveFilesPath);
		saveFilesDirectory.Delete(true);
		FolderStructureIntegrityCheck();
	}

	/// <summary>
	/// Directory.CreateDirectory does nothing for folders that already exist, so repeated calls
	/// leave existing files alone.
	/// </summary>
	private void FolderStructureIntegrityCheck() {
		Directory.CreateDirectory(m_DeviceSaveFilesPath);
		Directory.CreateDirectory(Path.Combine(m_DeviceSaveFilesPath, SAVE_BACKUP_SUB_FOLDER_NAME));

		// Enum.GetValues lists every declared LifeEventID, so a newly added event gets its folders
		// on the next Init.
		var lifeEventIDs = System.Enum.GetValues(typeof(LifeEvent.LifeEventID));

		foreach(LifeEvent.LifeEventID lifeIevent in lifeEventIDs) {
			CreateDirectoryForLifeEventID(lifeIevent);
		}
	}

	/// <summary>
	/// Skips NONE and the minor events, the same cases for which TryGetLifeEventFolderPath keeps
	/// the root path, so folders exist exactly where that method points.
	/// </summary>
	private void CreateDirectoryForLifeEventID(LifeEvent.LifeEventID lifeEventID) {
		if(lifeEventID == LifeEvent.LifeEventID.NONE)
			return;

		if (LifeEventService.MINOR_LIFE_EVENTS.Contains(lifeEventID))
			return;

		string folderName = lifeEventID.ToString();
		folderName = folderName.EnumToAssetName();

		string newFolderPath = Path.Combine(m_DeviceSaveFilesPath, folderName);

		// The trailing "/" matches the form TryGetLifeEventFolderPath returns.
		newFolderPath += BREAK_CHARACTER;

		string directoryPath = newFolderPath;

		Directory.CreateDirectory(directoryPath);
		Directory.CreateDirectory(Path.Combine(directoryPath, SAVE_BACKUP_SUB_FOLDER_NAME));
	}

	private void SaveFile(string fileName, Hashtable content) {
		// A GameConstants debug flag chooses whether the JSON is written in human-readable form.
		string serializedContent = SolnoLin.jsonEncode(content, GameConstants.DebugInfo.SAVE_LOAD.SAVE_JSON_FILE_AS_HUMANLY_READABLE);

		// Writes go only to the active major event's folder, or to the root when there is none, so
		// the root copy is untouched during an event.
		string folderPath = TryGetLifeEventFolderPath(m_DeviceSaveFilesPath);

		string filePath = Path.Combine(folderPath, fileName);
		// ChangeExtension replaces any existing extension, so "A.b" becomes "A.json".
		filePath = Path.ChangeExtension(filePath, JSON_FILE_SUFFIX);

		// When space is low, nothing is written; the popup appears only on the MAIN_MENU or
		// GAME_SCENE view with no loading screen running, and otherwise nothing is shown.
		if(m_MemoryWarning.HasSufficientDiskSpace()) {
			try {
				File.WriteAllText(filePath, serializedContent);
			}
			catch (IOException ioEx) {
				if (!string.IsNullOrEmpty(ioEx.Message)) {
					Debug.LogErrorFormat("[BDHSaveManagerService] Could not write to file : {0}", ioEx.Message);
				}
			}
			catch (System.IO.IsolatedStorage.IsolatedStorageException isoEx) {
				if (!string.IsNullOrEmpty(isoEx.Message)) {
					Debug.LogErrorFormat("[BDHSaveManagerService] Storage error : {0}", isoEx.Message);
				}
			}
		}
		else if(!FlowManager.IsInstanceNull && FlowManager.Instance.CurrentView != null) {
			if (FlowManager.Instance.CurrentView.Key == "MAIN_MENU" ||
				FlowManager.Instance.CurrentView.Key == "GAME_SCENE") {
				if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LoadingScreenService != null
					&& ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus == LoadingScreenService.eLoadingStatus.NONE) {

					m_MemoryWarning.TriggerMemoryPopup();
				}
			}
		}
	}

	/// <summary>
	/// Lookup order, where the first non-null result wins: the device file in the life-event folder
	/// (or its backup), the bundled default in the life-event folder, the device file in the root
	/// (or its backup), the bundled default in the root, and then a new empty Hashtable, so callers
	/// never get null. Defaults are tried only when USE_DEFAULT_SAVE_FILES is set, and
	/// loadBuiltInFileOnly skips both device steps. With no major event active, both passes resolve
	/// to the root.
	/// </summary>
	private Hashtable LoadFile(string fileName, bool loadBuiltInFileOnly = false, string subFolder = null) {

		// Every lookup, and any backup written along the way, uses this formatted name.
		string processedName = BDHSaveManagerHelper.FormatObjectName(fileName);
		Hashtable hashTable = null;

		if (!loadBuiltInFileOnly) {
			hashTable = LoadFileFromDevice(processedName, true);
		}
		if (hashTable == null && GameConstants.DebugInfo.SAVE_LOAD.USE_DEFAULT_SAVE_FILES) {
			hashTable = LoadDefaultSaveFile(processedName, subFolder, true);
		}
		if (hashTable == null && !loadBuiltInFileOnly) {
			hashTable = LoadFileFromDevice(processedName);
		}
		if (hashTable == null && GameConstants.DebugInfo.SAVE_LOAD.USE_DEFAULT_SAVE_FILES) {
			hashTable = LoadDefaultSaveFile(processedName, subFolder);
		}
		if (hashTable == null) {
			hashTable = new Hashtable();
		}

		return hashTable;
	}

	/// <summary>
	/// A table that decodes is copied to BackupSaves at once, disk space allowing, so the backup
	/// holds the last content that parsed. A missing or unparsable file falls back to that copy.
	/// </summary>
	private Hashtable LoadFileFromDevice(string fileName, bool useLifeEventPath = false) {
		string loadedFileContent = LoadFileToText(fileName, useLifeEventPath);
		Hashtable loadedHashtable = SolnoLin.jsonDecode(loadedFileContent) as Hashtable;

		if (loadedHashtable != null) {
			SaveBackupFileToDevice(fileName, loadedFileContent, useLifeEventPath);
		}
		else {
			//try to load the back up
			loadedHashtable= LoadBackupFileFromDevice(fileName, useLifeEventPath);
		}

		return loadedHashtable;
	}

	private void SaveBackupFileToDevice(string fileName, string fileContent, bool useLifeEvent) {

		// The backup sits in BackupSaves under the same life-event or root folder that
		// LoadFileToText read from.
		string path = useLifeEvent ? TryGetLifeEventFolderPath(m_DeviceSaveFilesPath) : m_DeviceSaveFilesPath;

		// For example, root plus "BackupSaves" plus "X" gives root/BackupSaves/X before ".json" is
		// set.
		string filePath = System.IO.Path.Combine(path, SAVE_BACKUP_SUB_FOLDER_NAME, fileName);
		filePath = Path.ChangeExtension(filePath, JSON_FILE_SUFFIX);

		if (m_MemoryWarning.HasSufficientDiskSpace()) {
			try {			
				File.WriteAllText(filePath, fileContent);
			}
			catch (IOException ioEx) {
				if (ioEx.Message != null) {
					Debug.LogErrorFormat("[BDHSaveManagerService] Could not write to file : {0}", ioEx.Message);
				}
			}
		}
		else if (!FlowManager.IsInstanceNull && FlowManager.Instance.CurrentView != null) {
			if (FlowManager.Instance.CurrentView.Key == "MAIN_MENU" ||
				FlowManager.Instance.CurrentView.Key == "GAME_SCENE") {
				if (!ApplicationServices.IsInstanceNull && ApplicationServices.Instance.LoadingScreenService != null
					&& ApplicationServices.Instance.LoadingScreenService.CurrentLoadingStatus == LoadingScreenService.eLoadingStatus.NONE) {

					m_MemoryWarning.TriggerMemoryPopup();

					return;
				}
			}
		}
	}

	private Hashtable LoadBackupFileFromDevice(string fileName, bool useLifeEvent) {
		// Prefixing BackupSaves to the name makes LoadFileToText resolve the same path that
		// SaveBackupFileToDevice wrote.
		string content = LoadFileToText(Path.Combine(SAVE_BACKUP_SUB_FOLDER_NAME, fileName), useLifeEvent);

		if (!string.IsNullOrEmpty(content)) {
			Hashtable hashTable = SolnoLin.jsonDecode(content) as Hashtable;
			if (hashTable != null) {
				return hashTable;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns null when the file is missing, while an existing empty file yields an empty string.
	/// </summary>
	private string LoadFileToText(string fileName, bool useLifeEvent) {
		string path = useLifeEvent ? TryGetLifeEventFolderPath(m_DeviceSaveFilesPath) : m_DeviceSaveFilesPath;

		string finalPath = Path.Combine(path, fileName);
		finalPath = Path.ChangeExtension(finalPath, JSON_FILE_SUFFIX);
		string fileContent = string.Empty;

		bool fileExist = File.Exists(finalPath);
		if (fileExist) {
			fileContent = File.ReadAllText(finalPath);
			return fileContent;
		}

		return null;
	}

	/// <summary>
	/// Deletes in both the root and the active event's folder, each with its backup; with no major
	/// event active, both calls target the root and the second finds nothing.
	/// </summary>
	private void DeleteFile(string fileName) {
		DeleteFile(fileName, m_DeviceSaveFilesPath);
		DeleteFile(fileName, TryGetLifeEventFolderPath(m_DeviceSaveFilesPath));
	}

	private void DeleteFile(string fileName, string path) {
		string finalPath = Path.Combine(path, fileName);
		finalPath = Path.ChangeExtension(finalPath, JSON_FILE_SUFFIX);
		string fileContent = string.Empty;

		bool fileExist = File.Exists(finalPath);
		if (fileExist) {
			File.Delete(finalPath);
		}

		// The backup is looked up under the formatted name, as LoadFileFromDevice writes backups
		// with that name.
		string backupPath = Path.Combine(path, SAVE_BACKUP_SUB_FOLDER_NAME, BDHSaveManagerHelper.FormatObjectName(fileName));
		backupPath = Path.ChangeExtension(backupPath, JSON_FILE_SUFFIX);
		if (File.Exists(backupPath)) {
			File.Delete(backupPath);
		}
	}

	/// <summary>
	/// Tries the most specific Resources asset first. If LOW_END_ROOMS isn't disabled, it tries
	/// path+"LowEnd"+ratio suffix, then path+"LowEnd"; after that, path+ratio suffix, then the
	/// plain path. For "Configs/DefaultSaveFiles/X" on a 4:3 screen, the first try is
	/// "Configs/DefaultSaveFiles/XLowEndIpad". Returns null when none exists.
	/// </summary>
	private Hashtable LoadDefaultSaveFile(string fileName, string subFolder = null, bool useLifeEventPath = false) {
		string finalText = string.Empty;

		string prefixString = useLifeEventPath ? TryGetLifeEventFolderPath(BuiltInResourceLoadPath) : BuiltInResourceLoadPath;
		// Joined with "/" as Resources paths expect; prefixString already ends in "/" whether or
		// not a life-event folder was added.
		string defaultSaveFile = string.IsNullOrEmpty(subFolder) ? prefixString + fileName : prefixString + subFolder + "/" + fileName;

		TextAsset jsonTextFile = null;

		// ApplicationServices.Instance is used here without the IsInstanceNull check made
		// elsewhere, so the services instance must exist.
		if (ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.LOW_END_ROOMS) != BDHTierSystemService.eFeatureStatus.DISABLED) {
			string lowEndFilePath = defaultSaveFile + LOW_END_KEY;
			jsonTextFile = TryLoadingAspectRatioDependentDefaultSaveFiles(lowEndFilePath);

			if (jsonTextFile == null) {
				jsonTextFile = Resources.Load<TextAsset>(lowEndFilePath);
			}
		}

		if (jsonTextFile == null) {
			jsonTextFile = TryLoadingAspectRatioDependentDefaultSaveFiles(defaultSaveFile);
		}

		if (jsonTextFile == null) {
			jsonTextFile = Resources.Load<TextAsset>(defaultSaveFile);
		}

		if (jsonTextFile != null) {
			finalText = jsonTextFile.text;
		}
		else {
			return null;
		}
		
		Hashtable deserializedJson = SolnoLin.jsonDecode(finalText) as Hashtable;

		return deserializedJson;
	}

	private TextAsset TryLoadingAspectRatioDependentDefaultSaveFiles(string filePath) {

		// The 4:3 and 3:2 ratios take the "Ipad" variant, and every other ratio takes "Iphone".
		GameEnums.eScreenRatio screenRatio = GenericFunctions.ScreenRatio;

		string prefix = string.Empty;
		if (screenRatio == GameEnums.eScreenRatio.iPad_4_3 ||
			screenRatio == GameEnums.eScreenRatio.iPhone_3_2) {
			// based on ipad folder

			prefix = IPAD_FILE_SUFFIX;
		}
		else {
			// based on iphone folder
			prefix = IPHONE_FILE_SUFFIX;
		}

		if (!string.IsNullOrEmpty(prefix)) {
			string path = filePath + prefix;
			TextAsset textAssetHelper = Resources.Load<TextAsset>(path);
			if (textAssetHelper != null) {
				return textAssetHelper;
			}
		}

		return null;
	}

	/// <summary>
	/// Appends the active major life event's folder name plus "/" to the prefix, which can be a
	/// device path or a Resources path. With no service, no active event or a minor event, the
	/// prefix comes back unchanged.
	/// </summary>
	private string TryGetLifeEventFolderPath(string PrefixString) {
		// Secure call
		if (ApplicationServices.IsInstanceNull || ApplicationServices.Instance.LifeEventService == null) {
			return PrefixString;
		}

		LifeEvent.LifeEventID currentLifeID = ApplicationServices.Instance.LifeEventService.ActiveLifeEventID;

		if (ApplicationServices.Instance.LifeEventService.ActiveLifeEventID == LifeEvent.LifeEventID.NONE) {
			return PrefixString;
		}

		if (LifeEventService.MINOR_LIFE_EVENTS.Contains(currentLifeID)) {
			return PrefixString;
		}

		string folderName = ApplicationServices.Instance.LifeEventService.ActiveLifeEventID.ToString();
		folderName = folderName.EnumToAssetName();

		string lifeEventFolderPath = Path.Combine(PrefixString, folderName);

		lifeEventFolderPath += BREAK_CHARACTER;

		return lifeEventFolderPath;
	}

   #endregion
}
