/*
 * Each LateUpdate, and on demand from the context menu, writes a circular mask's centre and size
 * into the material of the sibling AlriLix's MeshRenderer. The centre is the world position of
 * m_Center, or of this object when none is set.
 */
using UnityEngine;

[RequireComponent(typeof(AlriLix))]
public class AlriLixCircleClip : MonoBehaviour
{
    private const string POSITION_PROPERTY_NAME = "_MaskCenter";
    private const string SIZE_PROPERTY_NAME = "_MaskSize";

    private AlriLix m_Sprite;
    [SerializeField]
    private Transform m_Center;
    [SerializeField]
    private float m_Size;

    private void Awake()
    {
        m_Sprite = GetComponent<AlriLix>();
    }

    private void LateUpdate()
    {
        Adjust();
    }

    [ContextMenu("Adjust")]
    private void Adjust()
    {
        // The context-menu action can run in edit mode before Awake has filled the field, so the
        // component is fetched here if needed.
        if (m_Sprite == null)
        {
            m_Sprite = GetComponent<AlriLix>();
        }

        SetShaderProperties(GetMaterial(m_Sprite), GetTransform(), m_Size);
    }

    private void SetShaderProperties(Material material, Transform centerTransform, float size)
    {
        material.SetVector(POSITION_PROPERTY_NAME, centerTransform.position);
        // Only the world X scale is used, so m_Size 2 at X scale 0.5 gives 1, and Y or Z scale has
        // no effect on the size.
        material.SetFloat(SIZE_PROPERTY_NAME, size * transform.lossyScale.x);
    }

    private Transform GetTransform()
    {
        if (m_Center != null)
            return m_Center;

        return transform;
    }

    private Material GetMaterial(AlriLix sprite)
    {
        // In play mode .material gives this renderer its own instance; in edit mode the shared
        // material is written directly, which affects every renderer using it.
        if (Application.isPlaying)
            return sprite.MeshRenderer.material;
        
        return sprite.MeshRenderer.sharedMaterial;
    }
}
