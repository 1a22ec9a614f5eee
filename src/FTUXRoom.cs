using UnityEngine;

/// <summary>
/// A room where a first-time tutorial plays: where the camera starts on the tutorial star, where
/// it zooms to, and where the main character appears.
/// </summary>
public class FTUXRoom : Room
{
    [Header("FTUX Anchors")]
    [SerializeField] protected Transform m_FTUXStarAnchor = null;
    [SerializeField] protected Transform m_FTUXZoomedAnchor = null;
    [SerializeField] protected Transform m_RalvovikFTUXAnchor = null;

    public Transform FTUXStarAnchor { get { return m_FTUXStarAnchor; } }
    public Transform FTUXZoomedAnchor { get { return m_FTUXZoomedAnchor; } }
    public Transform RalvovikFTUXAnchor { get { return m_RalvovikFTUXAnchor; } }
}
