using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace TelraTia.PackDefinitionModule
{
    /// <summary>The packs of the game and the items in each, read from Resources.</summary>
    public class PackDefinition : Singleton<PackDefinition>
    {
        private const string RESOURCE_PATH = "PackDefinitionModule/PackDefinition";

        private List<Pack> m_Packs = new List<Pack>();

        public IList<Pack> Packs
        {
            get { return m_Packs; }
        }

        protected override void Initialize()
        {
            base.Initialize();
            TextAsset data = Resources.Load<TextAsset>(RESOURCE_PATH);
            if (data != null)
            {
                m_Packs = JsonConvert.DeserializeObject<List<Pack>>(data.text);
            }
        }

        public Pack GetPack(string packName)
        {
            return m_Packs.Find(pack => pack.Name == packName);
        }

        /// <summary>
        /// The first pack holding the item; an item in no pack belongs to the first free pack, or
        /// to none when useDefaultPack is false.
        /// </summary>
        public Pack GetPackForItem(string itemId, bool useDefaultPack = true)
        {
            IList<Pack> packs = GetPacksForItem(itemId);
            if (packs.Count > 0)
            {
                return packs[0];
            }
            return useDefaultPack ? m_Packs.Find(pack => pack.IsFree) : null;
        }

        public IList<Pack> GetPacksForItem(string itemId)
        {
            return m_Packs.FindAll(pack => pack.Items.Exists(item => item.Name == itemId));
        }

        public bool IsPackFree(string packName)
        {
            Pack pack = GetPack(packName);
            return pack != null && pack.IsFree;
        }
    }
}
