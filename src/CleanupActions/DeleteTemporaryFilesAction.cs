namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes temporary files (<c>*.tmp</c>, <c>*.temp</c>).
/// </summary>
public sealed class DeleteTemporaryFilesAction : FileMaskCleanupAction
{
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete temporary files (*.tmp, *.temp)";
        specification =
        [
            "*.tmp",
            "*.temp",
        ];
        // WindowsSession keeps every file accessed since Windows started.
        smartFileProtection = SmartFileProtection.WindowsSession;
    }

    public override CleanupCategory Category
        => CleanupCategory.TemporaryFiles;
}
