/*
 * Localized text with a two-point LineRenderer underline drawn just below its TextMesh. The line
 * is placed after the base Start, and again whenever the linked BoundedTextNormalizer reports that
 * it has resized the text. The handler is added in Awake and removed in OnDestroy. On iPhone
 * devices the box collider can also take its own size and centre.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LocalizedUnderlinedText : LocalizedText
{
    [SerializeField, Header("Underline Text Parameters")]
    protected TextMesh m_Text;
    [SerializeField]
    protected LineRenderer m_LineRenderer;
    [SerializeField]
    protected Material m_LineMaterial;
    [SerializeField]
    protected Color m_LineColor;
    [SerializeField]
    protected float m_SpaceBetweenLineAndText;
    [SerializeField]
    protected float m_LineWidth;
    [SerializeField]
    protected BoxCollider m_BoxCollider;
    [SerializeField]
    protected Vector3 m_IPhoneColliderSize;
    [SerializeField]
    protected Vector3 m_IPhoneColliderPosition;
    [SerializeField]
    protected BoundedTextNormalizer m_BoundedTextNormalizer;

    protected void Awake()
    {
        if(m_BoundedTextNormalizer != null)
        {
            m_BoundedTextNormalizer.m_OnNormalizeTextDone += SetLine;
        }
    }

    protected override void Start()
    {
        m_LineRenderer.material = m_LineMaterial;

        // The iPhone override applies only when both vectors are non-zero and a collider is
        // assigned; leaving either vector at zero keeps the existing collider.
        if (m_IPhoneColliderSize != Vector3.zero
            && m_IPhoneColliderPosition != Vector3.zero
            && m_BoxCollider != null)
        {
            GameEnums.eDeviceType currentDeviceType = GenericFunctions.DeviceType;
            if (currentDeviceType == GameEnums.eDeviceType.IPHONE)
            {
                m_BoxCollider.size = m_IPhoneColliderSize;
                m_BoxCollider.center = m_IPhoneColliderPosition;
            }
        }

        base.Start();
        SetLine();
    }

    public void OnDestroy()
    {
        if (m_BoundedTextNormalizer != null)
        {
            m_BoundedTextNormalizer.m_OnNormalizeTextDone -= SetLine;
        }
    }

    private void SetLine()
    {
        m_LineRenderer.positionCount = 2;
        m_LineRenderer.sharedMaterial.color = m_LineColor;

        m_LineRenderer.startWidth = m_LineWidth;
        m_LineRenderer.endWidth = m_LineWidth;

        m_LineRenderer.useWorldSpace = false;

        Renderer textRenderer = m_Text.GetComponent<Renderer>();

        Vector3 leftEndPos;
        // Renderer bounds are in world space, so the left end is the text's bottom-left corner
        // moved down by the gap.
        leftEndPos = textRenderer.bounds.min;
        leftEndPos.y -= m_SpaceBetweenLineAndText;

        Vector3 rightEndPos;
        rightEndPos = textRenderer.bounds.max;
        // max.y minus the full height equals min.y, so both ends sit at the same height: the
        // bottom of the text less the gap.
        rightEndPos.y = rightEndPos.y - (textRenderer.bounds.size.y + m_SpaceBetweenLineAndText);

        // The world-space ends are converted into the text transform's local space because the
        // line is drawn in local coordinates.
        m_LineRenderer.SetPosition(0, m_Text.transform.InverseTransformPoint(leftEndPos));
        m_LineRenderer.SetPosition(1, m_Text.transform.InverseTransformPoint(rightEndPos));
    }
}
