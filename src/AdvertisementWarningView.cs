using System;

/// <summary>
/// The warning shown before ads to a player who may be underage. OnDidPassAdWarningView is
/// raised once the player has passed it; no flow of this game shows it.
/// </summary>
public static class AdvertisementWarningView
{
    public static event Action OnDidPassAdWarningView;
}
