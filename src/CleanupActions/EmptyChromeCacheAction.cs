namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Google Chrome cache of all profiles.
/// </summary>
public sealed class EmptyChromeCacheAction : BrowserCacheAction
{
    private static string UserDataDirectory
        => Path.Combine( LocalAppData , "Google" , "Chrome" , "User Data" );

    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty Google Chrome cache";
        specification = ChromiumCacheMasks( UserDataDirectory );
        smartFileProtection = SmartFileProtection.WindowsSession;
    }

    /// <summary>
    /// Checks if the Google Chrome user data exists.
    /// </summary>
    public static bool IsAvailable()
        => Directory.Exists( UserDataDirectory );
}
