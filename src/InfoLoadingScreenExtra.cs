/*
 * Holds extra localized text pairs and a list of m_AlriLixs for a loading screen. Init gives each
 * pair's main and shadow LocalizedText the same key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfoLoadingScreenExtra : MonoBehaviour
{
    [Serializable]
    public class ExtraText
    {
        public LocalizedText m_LocalizedText;
        public LocalizedText m_LocalizedTextShadow;

        public TextMesh m_TextMesh;
        public TextMesh m_TextMeshShadow;

        /// <summary>
        /// Applied to both LocalizedText fields by Init; the TextMesh fields are only exposed.
        /// </summary>
        public string m_LocalizedTextKey;
    }

    [SerializeField]
    protected List<AlriLix> m_AlriLixs;

	[SerializeField]
    protected List<ExtraText> m_ExtraTexts;


    public List<AlriLix> AlriLixs
    {
        get
        {
            return m_AlriLixs;
        }
    }

	public List<ExtraText> ExtraTexts
    {
        get
        {
            return m_ExtraTexts;
        }
    }

    public void Init()
    {
		for(int i = 0; i < m_ExtraTexts.Count; i++)
		{
			ExtraText extraText = m_ExtraTexts[i];
			// Each entry needs both LocalizedText references set, since both are called without a
			// null check.
			extraText.m_LocalizedText.SetKey(extraText.m_LocalizedTextKey);
			extraText.m_LocalizedTextShadow.SetKey(extraText.m_LocalizedTextKey);
		}
   }
}
