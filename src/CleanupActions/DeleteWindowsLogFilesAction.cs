namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Windows log files (<c>*.log</c> and <c>Logs</c> in the Windows directory).
/// </summary>
public sealed class DeleteWindowsLogFilesAction : FileMaskCleanupAction
{
    public override bool RequiresAdministrator
        => true;

    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete Windows log files";
        specification =
        [
            Path.Combine( FileSystemUtilities.GetWindowsDirectory() , "*.log" ),
            Path.Combine( FileSystemUtilities.GetWindowsDirectory() , "Logs" , "*" ),
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    public override CleanupCategory Category
        => CleanupCategory.LogsAndErrorReports;
}
