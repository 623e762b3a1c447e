namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the previous Windows installation (<c>Windows.old</c> in the root of the Windows drive).
/// </summary>
public sealed class DeletePreviousWindowsInstallationAction : FolderCacheAction
{
    private static string CacheDirectory
        => Path.Combine( Path.GetPathRoot( FileSystemUtilities.GetWindowsDirectory() )! , "Windows.old" );

    public override bool RequiresAdministrator
        => true;

    protected override void InitializeCache( out string caption , out IReadOnlyList<string> cacheDirectories , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete previous Windows installation (Windows.old)";
        cacheDirectories =
        [
            CacheDirectory,
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    /// <summary>
    /// Checks if a previous Windows installation exists.
    /// </summary>
    public static bool IsAvailable()
        => AnyDirectoryExists( CacheDirectory );

    public override CleanupCategory Category
        => CleanupCategory.Windows;
}
