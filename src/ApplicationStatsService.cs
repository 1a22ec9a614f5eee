using System;
using UnityEngine;

/// <summary>
/// Service that gathers application statistics to enable analytics call like FirstTimeFlow(install) or FirstTimeVersionFlow(update)
/// </summary>
public class ApplicationStatsService : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// The is first launch on current version key prefix
    /// </summary>
    private const string FIRST_LAUNCH_KEY_PREFIX = "IS_FIRST_LAUNCH_ON_VERSION_";

    /// <summary>
    /// The first ever launch key
    /// </summary>
    private const string FIRST_EVER_LAUNCH_KEY = "FIRST_EVER_LAUNCH";

    /// <summary>
    /// The install date key
    /// </summary>
    private const string INSTALL_DATE_KEY = "INSTALL_DATE";

    /// <summary>
    /// Custom DateTime formatter to remove the time and be able to do day comparison instead
    /// Format: d -> 6/15/2009
    /// </summary>
    private const string DATETIME_FORMATTER = "d";

    /// <summary>
    /// The last launched version key
    /// </summary>
    private const string LAST_LAUNCHED_VERSION_KEY = "LastLaunchedVersion";

    #endregion

    /// <summary>
    /// If this is first launch on current version
    /// </summary>
    private bool m_IsFirstLaunchOnCurrentVersion;

    /// <summary>
    /// If this is the first game launch ever.
    /// </summary>
    private bool m_IsFirstEverLaunch;

    /// <summary>
    /// Stores the last launched version
    /// </summary>
    private string m_LastLaunchedVersion = string.Empty;

    /// <summary>
    /// Indicates whether or not the saved last launched version is known
    /// </summary>
    private bool m_IsLastLaunchedVersionKnown;

    /// <summary>
    /// Gets if this is first launch on current version
    /// </summary>
    public bool IsFirstLaunchOnCurrentVersion
    {
        get     { return m_IsFirstLaunchOnCurrentVersion; }
    }
    
    /// <summary>
    /// Gets what was the last launched version
    /// </summary>
    public string LastLaunchedVersion
    {
        get { return m_LastLaunchedVersion; }
    }

    /// <summary>
    /// Gets a value indicating whether the saved last launched version is known
    /// </summary>
    public bool IsLastLaunchedVersionKnown
    {
        get { return m_IsLastLaunchedVersionKnown; }
    }

    #region Initialize

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public void Init()
    {
        //setting a few things up on first run (cache first launches)
        UpdateLastInstalledVersionProperties();
        // Each of these checks reads a flag, writes it back as false, and returns the old value,
        // so the call order fixes what is cached and calling them twice in one launch would report
        // false.
        m_IsFirstLaunchOnCurrentVersion = GetIsFirstLaunchOnVersion();
        m_IsFirstEverLaunch = GetIsFirstEverLaunch();
    }

    #endregion

    /// <summary>
    /// Gets the days since install. -1 if (installdate == minDate)
    /// </summary>
    /// <returns></returns>
    public int GetDaysSinceInstall()
    {
        // A missing install date loads as MinValue's date, which GetDaysSinceInstall then reports
        // as -1. The stored date and the default are both written and read with the "d" format in
        // the current culture, so changing that culture or the format between save and load can
        // make the parse fail or give the wrong date.
        DateTime installDate = DateTime.Parse(SaveManager.Instance.Load(INSTALL_DATE_KEY, DateTime.MinValue.Date.ToString(DATETIME_FORMATTER)));

        if (installDate == DateTime.MinValue.Date)
        {
            return -1;
        }

        // Today's date is formatted and parsed back the same way as the stored date, so both sides
        // are whole days and the result is a whole-day count. Example: installed on day 10 and
        // checked on day 13 gives 3.
        DateTime today = DateTime.Parse(ValidatedTimeHelper.CurrentTime.Date.ToString(DATETIME_FORMATTER));
        TimeSpan timeSpan = today - installDate;
        return timeSpan.Days;
    }

    #region Private methods
    
    /// <summary>
    /// Updates the last installed version properties.
    /// NOTE THAT m_LastLaunchedVersion holds the PREVIOUS LAUNCHED VERSION, not the current one
    /// </summary>
    private void UpdateLastInstalledVersionProperties()
    {
        //get last launched version. NOTE: It could be empty!
        m_LastLaunchedVersion = SaveManager.Instance.Load(LAST_LAUNCHED_VERSION_KEY, string.Empty);

        //out variables to receive the return value from the float.TryParse(..) call
        float floatValue;
        // The saved version counts as known only when it parses as a float of at least 2, using
        // the current culture. "2.5" is known, "1.9" is not, and an empty value or a version with
        // several dots such as "2.1.3" does not parse.
        m_IsLastLaunchedVersionKnown = (float.TryParse(m_LastLaunchedVersion, out floatValue)) && (floatValue >= 2);

        //save the current version as 'last launched version'
        SaveManager.Instance.Save(LAST_LAUNCHED_VERSION_KEY, Application.version);
    }

    /// <summary>
    /// Gets if game started first time on specified version (bundle version - non-incremental)
    /// NOTE: this is only true the FIRST TIME THE APP IS INVOKED ON A NEW VERSION.
    /// </summary>
    /// <returns>If game started first time on specified version (bundle version - non-incremental)</returns>
    private bool GetIsFirstLaunchOnVersion()
    {
        // The key includes the version string, so every new version begins with no stored flag and
        // reads the default of true exactly once.
        if (SaveManager.Instance.Load(FIRST_LAUNCH_KEY_PREFIX + Application.version, true))
        {
            SaveManager.Instance.Save(FIRST_LAUNCH_KEY_PREFIX + Application.version, false);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Gets if it is the first launch ever, saving the install date when it is
    /// </summary>
    /// <returns>If it is the first launch ever</returns>
    private bool GetIsFirstEverLaunch()
    {
        if (SaveManager.Instance.Load(FIRST_EVER_LAUNCH_KEY, true))
        {
            SaveManager.Instance.Save(FIRST_EVER_LAUNCH_KEY, false);
            // The install date is written only on the first launch ever, so GetDaysSinceInstall
            // keeps returning -1 on installs whose first launch happened before this key existed.
            SaveManager.Instance.Save(INSTALL_DATE_KEY, ValidatedTimeHelper.CurrentTime.Date.ToString(DATETIME_FORMATTER));
            return true;
        }

        return false;
    }

    #endregion
}
