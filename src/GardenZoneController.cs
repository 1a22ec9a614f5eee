/*
 * Tracks which garden zone contains the camera and plays that zone's hints. Initialize must run
 * first: it sets up the zones, wires a one-second timer to CheckForZoneHints and runs one check.
 * Each check restarts the timer, so zone lookup repeats every second until StopAllHints or CleanUp
 * stops it. Hints play only after the garden room's first-time flow is saved as completed and the
 * garden FTUX is no longer enabled. The static helpers reach the live controller through the house
 * service.
 */
using System.Collections.Generic;
using UnityEngine;

public class GardenZoneController : MonoBehaviour
{

    [Header("Garden Zones")]
    [SerializeField] protected List<GardenZone> m_GardenZones = new List<GardenZone>();
    protected GardenZone m_CurrentZone;
    /// <summary>
    /// CheckForZoneHints starts this again every time it fires, which turns it into a one-second
    /// poll.
    /// </summary>
    protected Timer m_CheckZoneTimer = new Timer(1.0f, false);
    protected bool m_IsInitialized = false;

    #region MonoBehaviour

    void Update()
    {
        // Before Initialize the timer has no callback, so it is not advanced at all.
        if (m_IsInitialized)
        {
            m_CheckZoneTimer.Update();
        }
    }

    #endregion


    #region Public Methods

    public void Initialize()
    {
        if (!m_IsInitialized)
        {
            for (int i = 0; i < m_GardenZones.Count; i++)
            {
                var zone = m_GardenZones[i];
                if (zone != null)
                {
                    zone.Initialize();
                }
            }

            // The callback is wired before the first direct check so that the Start inside
            // CheckForZoneHints drives every later check.
            m_CheckZoneTimer.m_OnDone = CheckForZoneHints;
            m_CheckZoneTimer.IsHandlingPauseManager = true;

            m_IsInitialized = true;
            // Runs the first check now instead of waiting a full second.
            CheckForZoneHints();
        }
    }

    public void CleanUp()
    {
        if (m_IsInitialized)
        {
            m_CheckZoneTimer.Stop();
            m_CheckZoneTimer.m_OnDone = null;
            StopAllHints();

            m_IsInitialized = false;
        }
    }

    /// <summary>
    /// Also stops the poll, so checks stay halted until PlayHints or Initialize runs again.
    /// m_CurrentZone is kept, so the next check for the same zone replays its hints through the
    /// refresh branch of TryPlayHint.
    /// </summary>
    public void StopAllHints()
    {
        m_CheckZoneTimer.Stop();

        for (int i = 0; i < m_GardenZones.Count; i++)
        {
            var zone = m_GardenZones[i];
            if (zone != null)
            {
                zone.StopHints();
            }
        }
    }

    public void PlayHints()
    {
        // Ignored before Initialize, since the timer callback is not wired yet.
        if(m_IsInitialized)
        {
            CheckForZoneHints();
        }
    }

    public static void ToggleHints(bool playHints)
    {
        // Acts on the garden room's controller; nothing happens if either the controller or its
        // zone controller is missing.
        GardenController gardenController = GameServices.Instance.HouseService.GetRoomById("RoomGarden").GetRoomStaticObject<GardenController>("GardenController");
        if (gardenController != null)
        {
            GardenZoneController gardenZoneController = gardenController.GardenZoneController;
            if (gardenZoneController != null)
            {
                if (playHints)
                {
                    gardenZoneController.PlayHints();
                }
                else
                {
                    gardenZoneController.StopAllHints();
                }
            }
        }
    }

    /// <summary>
    /// Stops the hint on one object's PlantStatusDisplayComponent, independently of any zone
    /// tracking.
    /// </summary>
    public static void StopHintOnInteractiveObject(InteractiveObject interactiveObject)
    {
        if(interactiveObject != null)
        {
            PlantStatusDisplayComponent plantStatusDisplayComponent = interactiveObject.GetInteractiveComponent<PlantStatusDisplayComponent>();
            if (plantStatusDisplayComponent != null)
            {
                plantStatusDisplayComponent.StopHintDisplay();
            }
        }
    }

    #endregion


    #region Protected Methods

    protected void CheckForZoneHints()
    {
        // The gate only decides whether a hint is attempted; the timer below is restarted either
        // way.
        if (SaveManager.Instance.Load("RoomFtuxCompleted_RoomGarden", false) && !GameServices.Instance.FTUXService.IsGardenFTUXEnabled())
        {
            TryPlayHint();
        }

        m_CheckZoneTimer.Start();
    }

    protected void TryPlayHint()
    {
        GardenZone zone = GetCurrentlyViewedZone();
        // A change includes moving out of every zone: then zone is null, the old zone's hints stop
        // and m_CurrentZone is cleared.
        if (zone != m_CurrentZone)
        {
            if (m_CurrentZone != null)
            {
                m_CurrentZone.StopHints();
            }
            if (zone != null)
            {
                zone.PlayHints(true);
            }
            m_CurrentZone = zone;
        }
        else if (m_CurrentZone != null)
        {
            // if no hints are playing currently, then PlayHints (will refresh hints)
            if (!m_CurrentZone.AreHintsPlaying)
            {
                // Same zone as before, but its hints have stopped (for example after
                // StopAllHints), so they are played again with the refresh flag.
                m_CurrentZone.PlayHints(false, true);
            }
        }
    }

    protected GardenZone GetCurrentlyViewedZone()
    {
        if (!GameServices.IsInstanceNull && GameServices.Instance.CameraInteractiveObjectService != null)
        {
            Vector3 cameraPosition = GameServices.Instance.CameraInteractiveObjectService.Camera.transform.position;

            // Zones are tested in list order, so where zones overlap the earliest one in the list
            // wins.
            for (int i = 0; i < m_GardenZones.Count; i++)
            {
                var zone = m_GardenZones[i];
                if (zone != null && zone.IsPointContainedInZone(cameraPosition))
                {
                    return zone;
                }
            }
        }

        // Null when the services are missing or no zone contains the camera position.
        return null;
    }

    #endregion
}
