using System.Windows.Media;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action executes the Windows disk cleanup utility.
/// </summary>
public sealed class ExecuteDiskCleanupAction : SpecialCleanupAction
{
    /// <summary>
    /// Runs from the SpecialCleanupAction constructor; the second info line is left empty because
    /// there is nothing more to show.
    /// </summary>
    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Execute Windows disk cleanup";
        processingText = "Executing Windows disk cleanup...";
        firstInfoLine = "This action will execute the Windows disk cleanup utility.";
        secondInfoLine = string.Empty;
    }

    protected override void ExecuteCleanup()
    {
        // The base does nothing today; calling it first keeps this action working if shared work
        // is added there.
        base.ExecuteCleanup();
        // Waits for the utility only as far as ExecuteWindowsDiskCleanup itself does.
        FileSystemUtilities.ExecuteWindowsDiskCleanup();
    }

    protected override ImageSource BaseIcon
        => ActionIcons.DiskCleanup;

    /// <summary>
    /// Checks if the Windows disk cleanup utility is available (see <see cref="FileSystemUtilities.IsWindowsDiskCleanupAvailable"/>).
    /// </summary>
    public static bool IsAvailable()
        => FileSystemUtilities.IsWindowsDiskCleanupAvailable();

    public override CleanupCategory Category
        => CleanupCategory.Windows;
}
