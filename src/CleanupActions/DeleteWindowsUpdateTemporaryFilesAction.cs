namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the files Windows Update downloaded (<c>SoftwareDistribution\Download</c>).
/// </summary>
public sealed class DeleteWindowsUpdateTemporaryFilesAction : FileMaskCleanupAction
{
    public override bool RequiresAdministrator
        => true;

    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete Windows Update temporary files";
        specification =
        [
            Path.Combine( FileSystemUtilities.GetWindowsDirectory() , "SoftwareDistribution" , "Download" , "*" ),
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    public override CleanupCategory Category
        => CleanupCategory.Windows;
}
