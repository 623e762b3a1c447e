namespace SystemCleanup
{
    /// <summary>
    /// This class exports constants related to cleanup actions.
    /// </summary>
    public static class SystemCleanupConstants
    {
        /// <summary>
        /// These strings are the values assigned to FileProtection; SecondInfoLine compares them
        /// exactly, with case.
        /// </summary>
        public const string FileProtectionNone = "None";
        public const string FileProtectionUptime = "Uptime";
        public const string FileProtectionWeek = "Week";
        public const string FileProtectionSmart = "Smart";

        public const string ScanDrivesLocal = "Local";
        public const string ScanDrivesAll = "All";
    }
}

namespace SystemCleanup.CleanupActions
{
    /// <summary>
    /// The CleanupCategory enum contains the categories of the cleanup actions.
    /// </summary>
    public enum CleanupCategory
    {
        /// <summary>
        /// Explicit values keep each category's number fixed if members are reordered.
        /// </summary>
        TemporaryFiles = 0,
        Browsers = 1,
        Applications = 2,
        Development = 3,
        LogsAndErrorReports = 4,
        Windows = 5,
        RecentlyUsedListsAndHistory = 6,
    }

    public enum CleanupNeeded
    {
        /// <summary>
        /// The action has determined that cleanup is needed.
        /// </summary>
        Yes = 0,

        /// <summary>
        /// The action has determined that cleanup is not needed.
        /// </summary>
        No = 1,

        /// <summary>
        /// The action was not able to determine whether cleanup is needed.
        /// </summary>
        Unknown = 2,
    }

    /// <summary>
    /// The chosen value only takes effect when file protection is set to Smart.
    /// </summary>
    public enum SmartFileProtection
    {
        /// <summary>
        /// A file modified after the last reboot is assumed to be in use.
        /// </summary>
        WindowsSession,

        /// <summary>
        /// A file modified less than 7 days ago is assumed to be in use.
        /// </summary>
        LastWeek,
    }
}
