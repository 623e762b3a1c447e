namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the thumbnail cache files (<c>Thumbs.db</c> and the Explorer <c>thumbcache_*.db</c>).
/// </summary>
public sealed class DeleteThumbnailsCacheFilesAction : FileMaskCleanupAction
{
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete thumbnail cache files";
        specification =
        [
            @"*\Thumbs.db",
            Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) , "Microsoft" , "Windows" , "Explorer" , "thumbcache_*.db" ),
        ];
        smartFileProtection = SmartFileProtection.WindowsSession;
    }

    public override CleanupCategory Category
        => CleanupCategory.Windows;
}
