namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Microsoft Edge cache of all profiles.
/// </summary>
public sealed class EmptyEdgeCacheAction : BrowserCacheAction
{
    private static string UserDataDirectory
        => Path.Combine( LocalAppData , "Microsoft" , "Edge" , "User Data" );

    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty Microsoft Edge cache";
        specification = ChromiumCacheMasks( UserDataDirectory );
        smartFileProtection = SmartFileProtection.WindowsSession;
    }

    /// <summary>
    /// Checks if the Microsoft Edge user data exists.
    /// </summary>
    public static bool IsAvailable()
        => Directory.Exists( UserDataDirectory );
}
