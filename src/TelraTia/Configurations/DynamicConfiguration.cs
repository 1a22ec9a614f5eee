using System;
using TelraTia.JsonUtilities;
using UnityEngine;

namespace TelraTia.Configurations
{
    /// <summary>
    /// Settings kept in a JSON file named by Key, read from Resources/Configs on Load. Subclasses
    /// parse the file; Updated is for listeners of later refreshes.
    /// </summary>
    public abstract class DynamicConfiguration : ScriptableObject
    {
        private const string RESOURCES_FOLDER = "Configs/";

        public event Action<DynamicConfiguration> Updated;

        protected abstract string Key { get; }

        public static T Create<T>() where T : DynamicConfiguration
        {
            T configuration = CreateInstance<T>();
            configuration.Load();
            return configuration;
        }

        /// <summary>
        /// Without a file for the key, the settings stay as they are.
        /// </summary>
        public void Load()
        {
            TextAsset file = Resources.Load<TextAsset>(RESOURCES_FOLDER + Key);
            if (file == null)
                return;

            JSONFile jsonFile = CreateInstance<JSONFile>();
            jsonFile.ParseFromString(file.text);
            LoadFromJsonFile(jsonFile);
        }

        protected virtual void LoadFromJsonFile(JSONFile configuration)
        {
        }
    }

    /// <summary>
    /// A configuration that the Swrve service may refresh; the Swrve stand-in sends no updates.
    /// </summary>
    public abstract class SwrveDynamicConfiguration : DynamicConfiguration
    {
        protected virtual void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
        {
        }
    }
}
