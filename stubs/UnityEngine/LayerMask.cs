// Stands in for UnityEngine.LayerMask: layer names (the built-in ones, others given a free layer when first named) and masks.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // The engine's built-in layers; the rest take the first free slot when first named.
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        static readonly string[] layers = new string[32];
        static LayerMask() { names.CopyTo(layers, 0); }

        int mask;
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int free = -1;
            for (int i = 0; i < 32; i++)
            {
                if (layers[i] == layerName) return i;
                if (free < 0 && i >= 8 && layers[i] == null) free = i;
            }
            if (free >= 0) layers[free] = layerName;
            return free;
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? layers[layer] ?? "" : ""; }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
