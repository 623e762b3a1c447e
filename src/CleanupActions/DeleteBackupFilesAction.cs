namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes backup files (<c>*.bak</c>, <c>*.old</c>).
/// </summary>
public sealed class DeleteBackupFilesAction : FileMaskCleanupAction
{
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete backup files (*.bak, *.old)";
        // Global masks match these files anywhere except in the protected directories.
        specification =
        [
            "*.bak",
            "*.old",
        ];
        // Only files not accessed for seven days are taken.
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    public override CleanupCategory Category
        => CleanupCategory.TemporaryFiles;
}
