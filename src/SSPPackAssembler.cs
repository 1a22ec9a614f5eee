using TelraTia.Extensions;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that holds the visual objects of a pack.
/// </summary>
public class SSPPackAssembler : MonoBehaviour
{
    #region variables
    [Header( "Components" )]
    [SerializeField]
    protected List<GameObject> m_PackVisualObjects = new List<GameObject>();

    #endregion//variables


    #region Properties
    /// <summary>
    /// Returns the list itself, so callers that change it change the assembler's own objects.
    /// </summary>
    public List<GameObject> PackVisualObjects { get { return m_PackVisualObjects; } }
    #endregion
}
