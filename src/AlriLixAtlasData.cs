using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An atlas built by AlriLixAtlasBuilder: the names of its sprites (a sprite's id is its index)
/// and the material that draws them.
/// </summary>
public class AlriLixAtlasData : ScriptableObject
{
	public List<string> m_SpriteNames = new List<string>();
	public Material m_Material;
}
