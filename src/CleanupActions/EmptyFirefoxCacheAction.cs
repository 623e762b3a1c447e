namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Mozilla Firefox cache of all profiles.
/// </summary>
public sealed class EmptyFirefoxCacheAction : BrowserCacheAction
{
    private static string FirefoxDirectory
        => Path.Combine( LocalAppData , "Mozilla" , "Firefox" );

    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty Mozilla Firefox cache";
        specification =
        [
            Path.Combine( FirefoxDirectory , "Profiles" , "*" , "cache2" , "*" ),
        ];
        smartFileProtection = SmartFileProtection.WindowsSession;
    }

    /// <summary>
    /// Checks if the local Mozilla Firefox data exists.
    /// </summary>
    public static bool IsAvailable()
        => Directory.Exists( FirefoxDirectory );
}
