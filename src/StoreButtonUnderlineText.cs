/*
 * Draws a single underline under a TextMesh with the LineRenderer on the same GameObject. It is
 * computed once at Start from the text renderer's world bounds, which are then converted to local
 * space.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
[RequireComponent(typeof(TextMesh))]
public class StoreButtonUnderlineText : MonoBehaviour 
{
    public Material m_LineMaterial;
    public Color m_LineColor;

    /// <summary>
    /// Gap below the bottom of the text's bounds; a larger value moves the line further down.
    /// </summary>
    public float m_SpaceBetweenLineAndText;

    public float m_LineWidth;

    private TextMesh m_Text;
    private string m_CurrentText;

    private LineRenderer m_LineRenderer;

	// Use this for initialization
	private void Start () 
    {
        m_Text = GetComponent<TextMesh>();
        m_LineRenderer = GetComponent<LineRenderer>();

        m_LineRenderer.material = m_LineMaterial;

        m_CurrentText = m_Text.text;

        SetLine();		
	}

	/// <summary>
	/// Both ends share the same y, the bounds' bottom minus the gap. For example, with bounds y
	/// from -0.5 to 0.5 and a gap of 0.1, the start is -0.5-0.1 = -0.6 and the end is 0.5-(1+0.1) =
	/// -0.6. The x values span min to max.
	/// </summary>
	private void SetLine()
    {
        m_LineRenderer.positionCount = 2;
        m_LineRenderer.sharedMaterial.color = m_LineColor;
        m_LineRenderer.startWidth = m_LineWidth;
        m_LineRenderer.endWidth = m_LineWidth;
        m_LineRenderer.useWorldSpace = false;

        Renderer rend = m_Text.GetComponent<Renderer>();
        Vector3 pos = rend.bounds.min;
        pos.y -= m_SpaceBetweenLineAndText;

        Vector3 posEnd = rend.bounds.max;
        posEnd.y -= (rend.bounds.size.y + m_SpaceBetweenLineAndText);

        // The LineRenderer sits on the text's own GameObject, so converting into the text's local
        // space matches the renderer's local space when useWorldSpace is off.
        m_LineRenderer.SetPosition(0, m_Text.transform.InverseTransformPoint(pos));
        m_LineRenderer.SetPosition(1, m_Text.transform.InverseTransformPoint(posEnd));
    }
}
