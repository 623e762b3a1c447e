namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Java deployment cache (<c>%USERPROFILE%\AppData\LocalLow\Sun\Java\Deployment\cache</c>).
/// </summary>
public sealed class EmptyJavaCacheAction : FolderCacheAction
{
    private static string CacheDirectory
        => Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.UserProfile ) , "AppData" , "LocalLow" , "Sun" , "Java" , "Deployment" , "cache" );

    protected override void InitializeCache( out string caption , out IReadOnlyList<string> cacheDirectories , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty Java cache";
        cacheDirectories =
        [
            CacheDirectory,
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    /// <summary>
    /// Checks if the Java cache exists.
    /// </summary>
    public static bool IsAvailable()
        => AnyDirectoryExists( CacheDirectory );

    public override CleanupCategory Category
        => CleanupCategory.Applications;
}
