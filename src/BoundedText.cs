using UnityEngine;

/// <summary>
/// Text that keeps within its bounds: when a line is longer than m_MaxLineLength characters the
/// TextMesh's character size shrinks in proportion, and it goes back up for shorter text.
/// </summary>
public class BoundedText : MonoBehaviour
{
	[SerializeField] protected int m_MaxLineLength = 0;
	private float m_BaseCharacterSize = -1f;

	public void UpdateText(string text)
	{
		TextMesh textMesh = GetComponent<TextMesh>();
		if (textMesh == null)
			return;
		if (m_BaseCharacterSize < 0f)
			m_BaseCharacterSize = textMesh.characterSize;
		textMesh.text = text;
		int longest = 0;
		foreach (string line in (text ?? string.Empty).Split('\n'))
			longest = Mathf.Max(longest, line.Length);
		float scale = m_MaxLineLength > 0 && longest > m_MaxLineLength ? (float)m_MaxLineLength / longest : 1f;
		textMesh.characterSize = m_BaseCharacterSize * scale;
	}
}
