using System;
using System.Collections.Generic;
using UnityEngine;

namespace ResourceAssetLoader
{
    /// <summary>
    /// One asset to load: key is its Resources path.
    /// </summary>
    [Serializable]
    public class AssetPath
    {
        public string key;
        public string value;
    }

    /// <summary>
    /// Loads prefabs from Resources by path and places them under a parent.
    /// </summary>
    public class Loader : MonoBehaviour
    {
        public List<AssetPath> m_AssetPathList = new List<AssetPath>();

        protected Dictionary<string, string> m_AssetPaths
        {
            get
            {
                Dictionary<string, string> assetPaths = new Dictionary<string, string>();
                foreach (AssetPath assetPath in m_AssetPathList)
                    assetPaths[assetPath.key] = assetPath.value;
                return assetPaths;
            }
        }

        /// <summary>
        /// Instantiates the prefab at the path under the parent with a reset local transform; null
        /// when Resources has no such prefab.
        /// </summary>
        public GameObject LoadAndAssignAssetAsChildren(string path, Transform parent)
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab == null)
            {
                Debug.LogError("[Loader] No prefab at " + path);
                return null;
            }

            GameObject loadedObject = Instantiate(prefab, parent);
            loadedObject.transform.localPosition = Vector3.zero;
            loadedObject.transform.localRotation = Quaternion.identity;
            loadedObject.transform.localScale = Vector3.one;
            return loadedObject;
        }
    }

    /// <summary>
    /// Loads its first asset under itself on request and reports the loaded object.
    /// </summary>
    public class AutoLoader : Loader
    {
        public event Action<GameObject> ItemLoaded;

        public GameObject GeneratedGameObject { get; private set; }

        public void TriggerAutoLoad()
        {
            if (m_AssetPathList.Count == 0)
                return;

            GeneratedGameObject = LoadAndAssignAssetAsChildren(m_AssetPathList[0].key, transform);
            if (GeneratedGameObject != null && ItemLoaded != null)
                ItemLoaded(GeneratedGameObject);
        }
    }
}
