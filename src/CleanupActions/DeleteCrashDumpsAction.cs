namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the application crash dumps (<c>%LOCALAPPDATA%\CrashDumps</c>).
/// </summary>
public sealed class DeleteCrashDumpsAction : FileMaskCleanupAction
{
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete application crash dumps";
        // This is a fixed path in the current user's local application data, not a global mask.
        specification =
        [
            Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) , "CrashDumps" , "*" ),
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    public override CleanupCategory Category
        => CleanupCategory.LogsAndErrorReports;
}
