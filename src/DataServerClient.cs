using System;
using TelraTia.JsonUtilities;
using UnityEngine;

/// <summary>One request to the data server: what it answered, or that it failed.</summary>
public class DataServerRequest
{
    public DataServerRequest(string key)
    {
        Key = key;
    }

    public string Key { get; }

    public bool DidError { get; internal set; }

    public string Data { get; internal set; }
}

/// <summary>
/// The client of the maker's data server, which serves configuration files by key and tells the
/// client's country. No data server is reached in this build: every request fails and no data
/// or country is known.
/// </summary>
public class DataServerClient : Singleton<DataServerClient>
{
    public string AppVersion { get; private set; }

    public string Language { get; private set; }

    public string ClientCountryCode { get; private set; } = string.Empty;

    public void Initialize(string appVersion, string language)
    {
        AppVersion = appVersion;
        Language = language;
    }

    /// <summary>Asks the server for the file of the key; returns the file already received, here none.</summary>
    public JSONFile GetJSONFileForKey(string key, Action<DataServerRequest> callback)
    {
        DataServerRequest request = new DataServerRequest(key) { DidError = true };
        Debug.Log("[DataServerClient] No data server answered the request for " + key);
        callback?.Invoke(request);
        return null;
    }
}
