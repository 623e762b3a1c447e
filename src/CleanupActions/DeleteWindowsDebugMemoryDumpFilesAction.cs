namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Windows memory dump files (<c>MEMORY.DMP</c> and the minidumps).
/// </summary>
public sealed class DeleteWindowsDebugMemoryDumpFilesAction : FileMaskCleanupAction
{
    public override bool RequiresAdministrator
        => true;

    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete Windows memory dump files";
        specification =
        [
            Path.Combine( FileSystemUtilities.GetWindowsDirectory() , "MEMORY.DMP" ),
            Path.Combine( FileSystemUtilities.GetWindowsDirectory() , "Minidump" , "*.dmp" ),
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    public override CleanupCategory Category
        => CleanupCategory.LogsAndErrorReports;
}
