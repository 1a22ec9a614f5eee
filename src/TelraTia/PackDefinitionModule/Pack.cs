using System.Collections.Generic;

namespace TelraTia.PackDefinitionModule
{
    /// <summary>One item that a pack unlocks.</summary>
    public class PackItem
    {
        public string Name;
    }

    /// <summary>A pack of items sold (or given free) as one store product of the same name.</summary>
    public class Pack
    {
        public string Name;
        public bool IsFree;
        public List<PackItem> Items = new List<PackItem>();
    }
}
