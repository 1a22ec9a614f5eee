/*
 * Stores a set of inspector-set values for rendering a character in the tray: a render texture, a
 * camera position, rotation and field of view, and a material. The asset can be created from the
 * Assets menu. Material is the only value with a setter.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharacterTrayResource", menuName = "ScriptableObjects/Barbie/CharacterTrayResource", order = 0)]
public class CharacterTrayResource : ScriptableObject
{
    public RenderTexture RenderTexture
    {
        get
        {
            return m_RenderTexture;
        }
    }

    public Vector3 CameraPosition
    {
        get
        {
            return m_CameraPosition;
        }
    }

    public Vector3 CameraRotation
    {
        get
        {
            return m_CameraRotation;
        }
    }

    public float CameraFOV
    {
        get
        {
            return m_CameraFOV;
        }
    }
    
    public Material Material
    {
        get
        {
            return m_Material;
        }
        // The setter changes the shared asset object, so every user of this asset sees the new
        // material.
        set
        {
            m_Material = value;
        }
    }

    [SerializeField]
    private RenderTexture m_RenderTexture;
    [SerializeField]
    private Vector3 m_CameraPosition;
    [SerializeField]
    private Vector3 m_CameraRotation;
    [SerializeField]
    private float m_CameraFOV;
    [SerializeField]
    private Material m_Material;
}
