namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the lost clusters CHKDSK saved as files (<c>FOUND.nnn\*.chk</c>).
/// </summary>
public sealed class DeleteCheckDiskLostClustersAction : FileMaskCleanupAction
{
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete CHKDSK saved lost clusters (*.chk)";
        specification =
        [
            @"*\FOUND.???\*.chk",
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    public override CleanupCategory Category
        => CleanupCategory.Windows;
}
