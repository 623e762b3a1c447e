namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Delivery Optimization cache of Windows Update (kept by the NetworkService account).
/// </summary>
public sealed class EmptyDeliveryOptimizationCacheAction : FolderCacheAction
{
    private static string CacheDirectory
        => Path.Combine( FileSystemUtilities.GetWindowsDirectory() , "ServiceProfiles" , "NetworkService" , "AppData" , "Local" , "Microsoft" , "Windows" , "DeliveryOptimization" , "Cache" );

    public override bool RequiresAdministrator
        => true;

    protected override void InitializeCache( out string caption , out IReadOnlyList<string> cacheDirectories , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty Delivery Optimization cache";
        cacheDirectories =
        [
            CacheDirectory,
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    /// <summary>
    /// Checks if the Delivery Optimization cache exists.
    /// </summary>
    public static bool IsAvailable()
        => AnyDirectoryExists( CacheDirectory );

    public override CleanupCategory Category
        => CleanupCategory.Windows;
}
