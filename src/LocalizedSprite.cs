using UnityEngine;

/// <summary>
/// Shows, on the AlriLix of its object, the sprite named after its base name and the current
/// language ({base}_{LANGUAGE}).
/// </summary>
[RequireComponent(typeof(AlriLix))]
public class LocalizedSprite : MonoBehaviour
{
	public string m_SpriteBaseName = string.Empty;

	private void Start()
	{
		GetComponent<AlriLix>().SwitchSprite(m_SpriteBaseName + "_" + LocalizationManager.Instance.Language);
	}
}
