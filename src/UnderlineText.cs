/*
 * Draws an underline below a TextMesh using a two-point LineRenderer in the text's local space.
 * Start creates the line material and draws once; Update redraws only when the text string
 * changes, so colour, width or spacing edits alone take effect at the next text change. OnDestroy
 * destroys the created material.
 */
using UnityEngine;


[RequireComponent (typeof(TextMesh))]
[RequireComponent (typeof(LineRenderer))]
public class UnderlineText : MonoBehaviour {
	public Color m_LineColor;
	public float m_SpaceBetweenLineAndText;
	public float m_LineWidth;
	TextMesh m_Text;
	string m_CurrentText;
	LineRenderer m_LineRenderer;
    Material m_DuplicatedMaterial;

    private void OnDestroy()
    {
        if (m_DuplicatedMaterial != null)
        {
            Destroy(m_DuplicatedMaterial);
            m_DuplicatedMaterial = null;
        }
    }

	// Use this for initialization
	void Start () {
		m_Text = GetComponent<TextMesh>();

		m_LineRenderer = GetComponent<LineRenderer>();

        // A new material per instance lets SetLine set its colour without touching other
        // renderers; OnDestroy destroys it.
        m_DuplicatedMaterial = new Material(Shader.Find("Landano Studios/Unlit Transparent"));
        m_LineRenderer.material = m_DuplicatedMaterial;

        m_CurrentText = m_Text.text;

		SetLine ();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_CurrentText != m_Text.text)
		{
			m_CurrentText = m_Text.text;

			SetLine ();
		}
	}

	void SetLine()
	{
		m_LineRenderer.positionCount = 2;

		m_LineRenderer.material.color = m_LineColor;

		m_LineRenderer.startWidth = m_LineWidth;
		m_LineRenderer.endWidth = m_LineWidth;

		m_LineRenderer.useWorldSpace = false;
		// Renderer bounds are in world space, hence the conversion to the text's local space
		// below, matching useWorldSpace false.
		Vector3 minPos = m_Text.GetComponent<Renderer>().bounds.min;
		minPos.y -= m_SpaceBetweenLineAndText;
		Vector3 maxPos = m_Text.GetComponent<Renderer>().bounds.max;
		// bounds.max.y minus size.y equals bounds.min.y, so both points sit at the same height:
		// bounds y from 1 to 3 with spacing 0.2 puts the line at 0.8.
		maxPos.y -= m_Text.GetComponent<Renderer>().bounds.size.y + m_SpaceBetweenLineAndText;
		m_LineRenderer.SetPosition(0, m_Text.transform.InverseTransformPoint(minPos));
		m_LineRenderer.SetPosition (1, m_Text.transform.InverseTransformPoint (maxPos));
	}
}
