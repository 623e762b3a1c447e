namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the npm cache of Node.js (<c>%LOCALAPPDATA%\npm-cache\_cacache</c>).
/// </summary>
public sealed class EmptyNpmCacheAction : FolderCacheAction
{
    private static string CacheDirectory
        => Path.Combine( LocalAppData , "npm-cache" , "_cacache" );

    protected override void InitializeCache( out string caption , out IReadOnlyList<string> cacheDirectories , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty npm cache (Node.js)";
        cacheDirectories =
        [
            CacheDirectory,
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    /// <summary>
    /// Checks if the npm cache exists.
    /// </summary>
    public static bool IsAvailable()
        => AnyDirectoryExists( CacheDirectory );

    public override CleanupCategory Category
        => CleanupCategory.Development;
}
