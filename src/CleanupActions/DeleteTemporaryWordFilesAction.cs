namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the temporary files of Microsoft Word (<c>~$*.doc*</c>, <c>~WRL*.tmp</c>).
/// </summary>
public sealed class DeleteTemporaryWordFilesAction : FileMaskCleanupAction
{
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete temporary Word files";
        specification =
        [
            @"*\~$*.doc*",
            @"*\~WRL*.tmp",
        ];
        smartFileProtection = SmartFileProtection.WindowsSession;
    }

    public override CleanupCategory Category
        => CleanupCategory.Applications;
}
