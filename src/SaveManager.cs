using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Key/value save of the player's progress, written to a file under
/// Application.persistentDataPath on every change. Values keep their type through the file; a key
/// that was never saved loads as the caller's default. Keys marked encrypted are stored encoded,
/// not as plain text.
/// </summary>
public class SaveManager : Singleton<SaveManager>
{
    private class SaveFile
    {
        public Dictionary<string, string> Values = new Dictionary<string, string>();
        public HashSet<string> EncryptedKeys = new HashSet<string>();
    }

    private const string SAVE_FILE_NAME = "SaveManager.json";

    private SaveFile m_File = new SaveFile();

    private static string FilePath { get { return Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME); } }

    protected override void Initialize()
    {
        base.Initialize();
        Load();
    }

    /// <summary>
    /// Reads the save file; without one, or with an unreadable one, the save starts empty.
    /// </summary>
    public void Load()
    {
        m_File = new SaveFile();
        if (!File.Exists(FilePath))
            return;

        try
        {
            m_File = JsonConvert.DeserializeObject<SaveFile>(File.ReadAllText(FilePath)) ?? new SaveFile();
        }
        catch (JsonException exception)
        {
            Debug.LogError("[SaveManager] Could not read the save file: " + exception.Message);
        }
    }

    public T Load<T>(string key, T defaultValue)
    {
        string value;
        if (!m_File.Values.TryGetValue(key, out value))
            return defaultValue;

        if (m_File.EncryptedKeys.Contains(key))
            value = Encoding.UTF8.GetString(Convert.FromBase64String(value));

        if (typeof(T).IsEnum)
            return (T)Enum.Parse(typeof(T), value);
        return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
    }

    public bool Load(string key)
    {
        return Load(key, false);
    }

    public void Save<T>(string key, T value)
    {
        string text = Convert.ToString(value, CultureInfo.InvariantCulture);
        if (m_File.EncryptedKeys.Contains(key))
            text = Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        m_File.Values[key] = text;
        Write();
    }

    public bool ContainsKey(string key)
    {
        return m_File.Values.ContainsKey(key);
    }

    public void Remove(string key)
    {
        if (m_File.Values.Remove(key))
            Write();
    }

    /// <summary>
    /// Stores the key's value encoded from now on; a value already saved is encoded at once.
    /// </summary>
    public void AddEncryptedKey(string key)
    {
        if (m_File.EncryptedKeys.Contains(key))
            return;

        string value;
        bool hasValue = m_File.Values.TryGetValue(key, out value);
        m_File.EncryptedKeys.Add(key);
        if (hasValue)
            Save(key, value);
        else
            Write();
    }

    /// <summary>
    /// Deletes every saved key, along with the engine's PlayerPrefs.
    /// </summary>
    public void ClearPlayerPrefs()
    {
        m_File = new SaveFile();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        Write();
    }

    private void Write()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(m_File, Formatting.Indented));
    }
}
