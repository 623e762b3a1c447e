namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the DirectX shader cache (<c>%LOCALAPPDATA%\D3DSCache</c>).
/// </summary>
public sealed class EmptyDirectXShaderCacheAction : FolderCacheAction
{
    private static string CacheDirectory
        => Path.Combine( LocalAppData , "D3DSCache" );

    protected override void InitializeCache( out string caption , out IReadOnlyList<string> cacheDirectories , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty DirectX shader cache";
        cacheDirectories =
        [
            CacheDirectory,
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    /// <summary>
    /// Checks if the DirectX shader cache exists.
    /// </summary>
    public static bool IsAvailable()
        => AnyDirectoryExists( CacheDirectory );

    public override CleanupCategory Category
        => CleanupCategory.Windows;
}
