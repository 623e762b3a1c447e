namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the temporary files of Delphi / RAD Studio (<c>__history</c>, <c>__recovery</c>, <c>*.identcache</c>).
/// </summary>
public sealed class DeleteTemporaryBdsFilesAction : FileMaskCleanupAction
{
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete temporary Delphi / RAD Studio files";
        specification =
        [
            @"*\__history\*",
            @"*\__recovery\*",
            "*.identcache",
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    /// <summary>
    /// This action is available under the same condition as the history action.
    /// </summary>
    public static bool IsAvailable()
        => ClearBdsHistoryAction.IsAvailable();

    public override CleanupCategory Category
        => CleanupCategory.Development;
}
