namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Discord cache (<c>%APPDATA%\discord</c>).
/// </summary>
public sealed class EmptyDiscordCacheAction : ClosedAppCacheAction
{
    private static string AppDirectory
        => Path.Combine( RoamingAppData , "discord" );

    protected override string ApplicationName
        => "Discord";

    protected override IReadOnlyList<string> ProcessNames
        => [ "Discord" ];

    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty Discord cache";
        specification = ElectronCacheMasks( AppDirectory );
        smartFileProtection = SmartFileProtection.WindowsSession;
    }

    /// <summary>
    /// Checks if the Discord data exists.
    /// </summary>
    public static bool IsAvailable()
        => Directory.Exists( AppDirectory );

    public override CleanupCategory Category
        => CleanupCategory.Applications;
}
