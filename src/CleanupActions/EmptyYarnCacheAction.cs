namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Yarn caches (<c>%LOCALAPPDATA%\Yarn\Cache</c>).
/// </summary>
public sealed class EmptyYarnCacheAction : FolderCacheAction
{
    private static string CacheDirectory
        => Path.Combine( LocalAppData , "Yarn" , "Cache" );

    /// <summary>
    /// Each cache directory becomes the mask "directory\*" in FolderCacheAction.Initialize, and its
    /// emptied subdirectories are removed after cleanup.
    /// </summary>
    protected override void InitializeCache( out string caption , out IReadOnlyList<string> cacheDirectories , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty Yarn cache";
        cacheDirectories =
        [
            CacheDirectory,
        ];
        // Yarn caches are reused across sessions, so only files older than a week are taken.
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    /// <summary>
    /// Checks if the Yarn cache exists.
    /// </summary>
    public static bool IsAvailable()
        => AnyDirectoryExists( CacheDirectory );

    public override CleanupCategory Category
        => CleanupCategory.Development;
}
