using UnityEngine;

namespace TelraTia.PackDefinitionModule
{
    /// <summary>Marks a string field that holds the name of a pack.</summary>
    public class PackDefinitionPackAttribute : PropertyAttribute
    {
    }
}
