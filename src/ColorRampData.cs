/*
 * Serializable pairing of a name with a vertex colour that can be edited in the inspector and
 * built in code.
 */
using System;
using UnityEngine;

[Serializable]
public class ColorRampData
{
    #region INSPECTOR_FIELDS
    [SerializeField]
    public string Name;

    [SerializeField]
    public Color VertexColor;

    #endregion

    public ColorRampData(string name, Color vertexColor)
    {
        Name = name;
        VertexColor = vertexColor;
    }
}
