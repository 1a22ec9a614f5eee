using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one video playing at a time, either a TV or the current store box.
/// </summary>
public class VideoService : MonoBehaviour
{
    public enum VideoPlayerEnum
    {
        TV,
        STORE_BOX,
        NONE
    }

    #region Private Fields
    private StoreBoxVideoTappableComponent m_StoreBox;
    private List<TVController> m_TVControllers = new List<TVController>();
    private VideoPlayerEnum m_CurrentVideo;
    #endregion

    #region Public Fields
    public StoreBoxVideoTappableComponent StoreBox
    {
        get { return m_StoreBox; }
        set { m_StoreBox = value; }
    }
    #endregion

    #region Public Methods
    public void CleanUp()
    {
        // After CleanUp the TV list is null, so Register and Unregister would throw; only the
        // On...Started methods check for null.
        m_TVControllers = null;
        m_StoreBox = null;
    }

    /// <summary>
    /// Prepares all other video players to stop when a tv starts
    /// </summary>
    /// <param name="tvController">tv controller that has started</param>
    public void OnTVVideoStarted(TVController tvController)
    {
        // Other TVs are only stopped when a store box was the last video; one TV starting while
        // another TV plays doesn't stop it here.
        if (m_CurrentVideo == VideoPlayerEnum.STORE_BOX)
        {
            if (m_StoreBox != null && m_StoreBox.RalvovikStoreBox != null)
            {
                // Deactivating the box as main box raises its event, which resets the store box to
                // idle.
                m_StoreBox.RalvovikStoreBox.DeactivateAsMainBox();
            }

            if (m_TVControllers != null && m_TVControllers.Count > 0)
            {
                for (int idx = 0; idx < m_TVControllers.Count; idx++)
                {
                    // The TV that just started is skipped so it isn't stopped by its own start.
                    if (m_TVControllers[idx] != tvController)
                    {
                        m_TVControllers[idx].StopPlayback();
                    }
                }
            }
        }

        m_CurrentVideo = VideoPlayerEnum.TV;
    }
        
    /// <summary>
    /// Prepares all other video players to stop when a store box video starts
    /// </summary>
    public void OnStoreBoxStarted()
    {
        // All TVs are stopped, since none of them is the source when a store box starts.
        if (m_CurrentVideo == VideoPlayerEnum.TV 
            && m_TVControllers != null 
            && m_TVControllers.Count > 0)
        {
            for (int idx = 0; idx < m_TVControllers.Count; idx++)
            {
                m_TVControllers[idx].StopPlayback();
            }
        }

        m_CurrentVideo = VideoPlayerEnum.STORE_BOX;
    }

    /// <summary>
    /// Adds tv controller to this service
    /// </summary>
    /// <param name="tvController">controller to register</param>
    public void RegisterTVController(TVController tvController)
    {
        // Registering the same controller twice is ignored.
        if (!m_TVControllers.Contains(tvController))
        {
            m_TVControllers.Add(tvController);
        }
    }

    /// <summary>
    /// Removes tvcontroller from this service
    /// </summary>
    /// <param name="tvController">controller to unregister</param>
    public void UnregisterTVController(TVController tvController)
    {
        if (m_TVControllers.Contains(tvController))
        {
            m_TVControllers.Remove(tvController);
        }
    }
    #endregion
}
