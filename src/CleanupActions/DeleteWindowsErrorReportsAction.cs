namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Windows error reports (the user's and the machine's <c>WER</c> directories).
/// </summary>
public sealed class DeleteWindowsErrorReportsAction : FileMaskCleanupAction
{
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete Windows error reports";
        specification =
        [
            Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) , "Microsoft" , "Windows" , "WER" , "*" ),
            Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ) , "Microsoft" , "Windows" , "WER" , "*" ),
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    public override CleanupCategory Category
        => CleanupCategory.LogsAndErrorReports;
}
