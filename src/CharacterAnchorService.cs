/*
 * Keeps one current character tray camera among the registered ones, so that only one camera at a
 * time holds the render texture. RequestRenderTexture makes a camera current, and first makes a
 * different previous camera give up its texture. ReturnRenderTexture and unregistering clear the
 * slot only for the camera that holds it. CleanUp also runs on destroy and releases the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterAnchorService : MonoBehaviour
{
    [SerializeField]
    private CharacterPool m_CharacterPool = null;

    private CharacterTrayCamera m_CurrentCharacterTrayCamera = null;
    private List<CharacterTrayCamera> m_RegisteredCharacterTrayCameras = new List<CharacterTrayCamera>();

    public CharacterPool CharacterPool
    {
        get { return m_CharacterPool; }
    }

    private void OnDestroy()
    {
        CleanUp();
    }

    public void RegisterCharacterTrayCamera(CharacterTrayCamera newCamera)
    {
        if (newCamera == null)
        {
            return;
        }

        // The Contains check keeps each camera in the list at most once, so registering the same
        // camera again does nothing.
        if (!m_RegisteredCharacterTrayCameras.Contains(newCamera))
        {
            m_RegisteredCharacterTrayCameras.Add(newCamera);
        }
    }

    public void UnRegisterCharacterTrayCamera(CharacterTrayCamera cameraToRemove)
    {
        if (cameraToRemove == null)
        {
            return;
        }

        // Clearing the slot here means a later request from another camera won't call
        // RemoveRenderTextureUse on a camera that is no longer registered.
        if (m_CurrentCharacterTrayCamera == cameraToRemove)
        {
            m_CurrentCharacterTrayCamera = null;
        }

        m_RegisteredCharacterTrayCameras.Remove(cameraToRemove);
    }

    public void RequestRenderTexture(CharacterTrayCamera camera)
    {
        if (camera == null)
        {
            return;
        }

        // If the already-current camera requests again, this block is skipped and that camera is
        // not told to drop its own texture.
        if (m_CurrentCharacterTrayCamera != null && m_CurrentCharacterTrayCamera != camera)
        {
            //Return the last current camera to the pool
            m_CurrentCharacterTrayCamera.RemoveRenderTextureUse();
            m_CurrentCharacterTrayCamera = null;
        }

        m_CurrentCharacterTrayCamera = camera;
    }

    public void ReturnRenderTexture(CharacterTrayCamera camera)
    {
        if (m_CurrentCharacterTrayCamera != null && m_CurrentCharacterTrayCamera == camera)
        {
            m_CurrentCharacterTrayCamera = null;
        }
    }

    public void CleanUp()
    {
        m_CurrentCharacterTrayCamera = null;
        if (m_RegisteredCharacterTrayCameras != null)
        {
            m_RegisteredCharacterTrayCameras.Clear();
            m_RegisteredCharacterTrayCameras = null;
        }
    }
}
