/*
 * Draws underlines from a list of UnderlineComponent line renderers beneath a TextMesh. It only
 * does this when the text holds exactly one newline, meaning two lines. Each line spans the text's
 * rendered width on x, while its y and z come from that component's start and end anchors. It runs
 * once at Start, so later text changes do not move the lines.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Text.RegularExpressions;

[RequireComponent(typeof(TextMesh))]
public class StoreButtonMultiUnderlineText : MonoBehaviour
{
    public Material m_LineMaterial;
    public Color m_LineColor;

    /// <summary>
    /// Not read by this class; the vertical place of each line comes from its component's anchors.
    /// </summary>
    public float m_SpaceBetweenLineAndText;

    public float m_LineWidth;

    private TextMesh m_Text;
    private string m_CurrentText;

    [SerializeField] List<UnderlineComponent> m_LineRenderers;    

    private void Start ()
    {
        m_Text = GetComponent<TextMesh>();

        // Material assignment happens before SetLine, which then tints the shared material of each
        // renderer.
        for (int i = 0; i < m_LineRenderers.Count; ++i)
        {
            m_LineRenderers[i].LineRenderer.material = m_LineMaterial;
        }

        m_CurrentText = m_Text.text;

        SetLine();
    }

    private void SetLine()
    {
        // Counts literal newline characters. Text with zero or two or more newlines leaves every
        // line renderer untouched.
        int count = Regex.Matches(m_Text.text, "\\n").Count;

        if (count == 1)
        {
            for (int i = 0; i < m_LineRenderers.Count; ++i)
            {
                UnderlineComponent uc = m_LineRenderers[i];

                uc.LineRenderer.positionCount = 2;
                uc.LineRenderer.sharedMaterial.color = m_LineColor;
                uc.LineRenderer.startWidth = m_LineWidth;
                uc.LineRenderer.endWidth = m_LineWidth;
                uc.LineRenderer.useWorldSpace = false;

                Renderer rend = m_Text.GetComponent<Renderer>();
                // Keeps the anchor's y and z but replaces x with the text's world-space bounds, so
                // the line is exactly as wide as the rendered text.
                Vector3 posTest = uc.StartPos;
                posTest.x = rend.bounds.min.x;

                Vector3 posEndTest = uc.EndPos;
                posEndTest.x = rend.bounds.max.x;

                // World points are converted into the text transform's local space because
                // useWorldSpace is off.
                uc.LineRenderer.SetPosition(0, m_Text.transform.InverseTransformPoint(posTest));
                uc.LineRenderer.SetPosition(1, m_Text.transform.InverseTransformPoint(posEndTest));
            }
        }
    }
}
