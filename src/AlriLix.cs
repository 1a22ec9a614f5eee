using UnityEngine;

/// <summary>
/// Sprite drawn from an atlas (AlriLixAtlasData): shows one of the atlas's sprites, chosen by id or
/// by name, tinted by color. The atlas's material goes on the object's MeshRenderer.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class AlriLix : MonoBehaviour
{
	[SerializeField] protected AlriLixAtlasData m_Collection = null;
	[SerializeField] protected int m_SpriteId = 0;
	[SerializeField] protected Color m_Color = Color.white;

	public MeshRenderer MeshRenderer { get { return GetComponent<MeshRenderer>(); } }

	/// <summary>
	/// Tint of this sprite alone (its mesh colour), so sprites sharing an atlas keep their own.
	/// </summary>
	public Color color
	{
		get { return m_Color; }
		set { m_Color = value; }
	}

	public float Alpha
	{
		get { return m_Color.a; }
		set { Color c = m_Color; c.a = value; color = c; }
	}

	public int SpriteId
	{
		get { return m_SpriteId; }
		set { m_SpriteId = value; }
	}

	/// <summary>
	/// Name of the shown sprite; setting a name the atlas lacks keeps the current sprite.
	/// </summary>
	public string CurrentSprite
	{
		get { return m_Collection != null && m_SpriteId >= 0 && m_SpriteId < m_Collection.m_SpriteNames.Count ? m_Collection.m_SpriteNames[m_SpriteId] : string.Empty; }
		set { SwitchSprite(value); }
	}

	public int GetSpriteIdFromName(string name)
	{
		return m_Collection != null ? m_Collection.m_SpriteNames.IndexOf(name) : -1;
	}

	public void SwitchSprite(string name)
	{
		int id = GetSpriteIdFromName(name);
		if (id >= 0)
			m_SpriteId = id;
	}

	public void SwitchCollection(AlriLixAtlasData collection)
	{
		m_Collection = collection;
		MeshRenderer meshRenderer = MeshRenderer;
		if (meshRenderer != null && collection != null && collection.m_Material != null)
			meshRenderer.sharedMaterial = collection.m_Material;
	}

	public void SwitchCollectionAndSprite(AlriLixAtlasData collection, string name)
	{
		SwitchCollection(collection);
		SwitchSprite(name);
	}

	/// <summary>
	/// Lets go of the atlas; with unloadResources the atlas asset is released as well.
	/// </summary>
	public void Unload(bool unloadResources = false)
	{
		if (unloadResources && m_Collection != null)
			Resources.UnloadAsset(m_Collection);
		m_Collection = null;
	}
}
