namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the temporary Windows installation files (<c>$Windows.~BT</c> and <c>$Windows.~WS</c> in the
/// root of the Windows drive).
/// </summary>
public sealed class DeleteTemporaryWindowsInstallationFilesAction : FolderCacheAction
{
    private static string[] InstallationDirectories
    {
        get
        {
            string windowsDriveRoot = Path.GetPathRoot( FileSystemUtilities.GetWindowsDirectory() )!;
            return
            [
                Path.Combine( windowsDriveRoot , "$Windows.~BT" ),
                Path.Combine( windowsDriveRoot , "$Windows.~WS" ),
            ];
        }
    }

    public override bool RequiresAdministrator
        => true;

    protected override void InitializeCache( out string caption , out IReadOnlyList<string> cacheDirectories , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete temporary Windows installation files";
        cacheDirectories = InstallationDirectories;
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    /// <summary>
    /// Checks if one of the temporary Windows installation directories exists.
    /// </summary>
    public static bool IsAvailable()
        => AnyDirectoryExists( InstallationDirectories );

    public override CleanupCategory Category
        => CleanupCategory.Windows;
}
