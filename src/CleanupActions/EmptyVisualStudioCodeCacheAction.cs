namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the caches of Visual Studio Code (all versions).
/// </summary>
public sealed class EmptyVisualStudioCodeCacheAction : ClosedAppCacheAction
{
    private static string AppDirectory
        => Path.Combine( RoamingAppData, "Code" );

    protected override string ApplicationName
        => "Visual Studio Code";

    protected override IReadOnlyList<string> ProcessNames
        => [ "Code" ];

    /// <summary>
    /// Runs from the base constructor, before this class's own field initializers, so it may only
    /// use static members such as AppDirectory.
    /// </summary>
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty Visual Studio Code cache";
        specification =
        [
            ..ElectronCacheMasks( AppDirectory ),
            Path.Combine( AppDirectory , "CachedData" , "*" ),
        ];
        // Files touched since the last reboot are kept, since Visual Studio Code may still be
        // running and holding them.
        smartFileProtection = SmartFileProtection.WindowsSession;
    }

    /// <summary>
    /// Checks if at least one version of Visual Studio Code cache exists.
    /// </summary>
    public static bool IsAvailable()
        => Directory.Exists( AppDirectory );

    public override CleanupCategory Category
        => CleanupCategory.Applications;
}
