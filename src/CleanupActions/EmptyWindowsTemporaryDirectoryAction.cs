/*
 * Deletes the files matching one mask, Temp\* under the Windows directory.
 */
namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes temporary files from the Windows temporary directory.
/// </summary>
public sealed class EmptyWindowsTemporaryDirectoryAction : FileMaskCleanupAction
{
    public override bool RequiresAdministrator
        => true;

    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Empty Windows temporary directory";
        specification =
        [
            Path.Combine( FileSystemUtilities.GetWindowsDirectory() , "Temp" , "*" ),
        ];
        // Only the Smart file protection setting uses this value, and it then applies the Windows
        // session rule, as SecondInfoLine in the base shows.
        smartFileProtection = SmartFileProtection.WindowsSession;
    }

    public override CleanupCategory Category
        => CleanupCategory.TemporaryFiles;
}
