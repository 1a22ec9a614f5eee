/*
 * Gives a group of BoundedText labels one shared character size. At Start it collects their
 * TextMesh components, waits until the end of the frame, sets every mesh to the smallest
 * characterSize found and then fires m_OnNormalizeTextDone. With fewer than two labels listed,
 * nothing happens and the callback never fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoundedTextNormalizer : MonoBehaviour
{
	[SerializeField]
	protected List<BoundedText> m_BoundedTextsToNormalize = new List<BoundedText>();

	protected List<TextMesh> m_TextMeshes = new List<TextMesh>();

	public System.Action m_OnNormalizeTextDone;

	protected void Start()
	{
        if (m_BoundedTextsToNormalize.Count > 1)
        {
            FeedTextMeshList();
            StartCoroutine(NormalizeTextOnNextFrame());
        }
	}

	protected void OnDestroy()
	{
		m_OnNormalizeTextDone = null;
	}

	protected void FeedTextMeshList()
	{
		for (int i = 0; i < m_BoundedTextsToNormalize.Count; i++)
		{
			TextMesh mesh = m_BoundedTextsToNormalize[i].GetComponent<TextMesh>();
			if (mesh != null)
				m_TextMeshes.Add(mesh);
		}
	}

	protected IEnumerator NormalizeTextOnNextFrame()
	{
		// Waiting until the end of the frame means the sizes read are the ones left after this
		// frame's updates have run.
		yield return new WaitForEndOfFrame();

		float smallestFontSize = GetSmallestFontSize();
		for (int i = 0; i < m_TextMeshes.Count; i++)
			m_TextMeshes[i].characterSize = smallestFontSize;

		if (m_OnNormalizeTextDone != null)
			m_OnNormalizeTextDone();
	}

	protected float GetSmallestFontSize()
	{
		// Starting at float.MaxValue lets any real size replace it; if no TextMesh was found, the
		// caller's loop is empty and the value is never applied.
		float smallestFontSize = float.MaxValue;

		for (int i = 0; i < m_TextMeshes.Count; i++)
		{
			if(m_TextMeshes[i].characterSize < smallestFontSize)
			{
				smallestFontSize = m_TextMeshes[i].characterSize;
			}
		}
		return smallestFontSize;
	}
}
