using System.Windows.Media;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action deletes the oldest restore point (shadow copy) of the Windows drive with <c>vssadmin</c>.
/// </summary>
public sealed class DeleteOldRestorePointsAction : SpecialCleanupAction
{
    /// <summary>
    /// The full path under System32 makes sure Windows' own vssadmin runs.
    /// </summary>
    private static string VssAdminExe
        => Path.Combine( FileSystemUtilities.GetWindowsDirectory() , "System32" , "vssadmin.exe" );

    /// <summary>
    /// Deleting shadow copies with vssadmin needs an elevated process.
    /// </summary>
    public override bool RequiresAdministrator
        => true;

    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Delete the oldest restore point";
        processingText = "Deleting the oldest restore point...";
        firstInfoLine = "This action will delete the oldest restore point of the Windows drive";
        secondInfoLine = "(vssadmin Delete Shadows /Oldest).";
    }

    protected override void ExecuteCleanup()
    {
        base.ExecuteCleanup();
        // For example, C:\Windows gives the root "C:\", which the trim turns into "C:" for /For=.
        string drive = Path.GetPathRoot( FileSystemUtilities.GetWindowsDirectory() )!.TrimEnd( Path.DirectorySeparatorChar );
        // /Oldest removes one shadow copy per run. /Quiet suppresses the confirmation prompt.
        RunAndWait( VssAdminExe , $"Delete Shadows /For={drive} /Oldest /Quiet" , "Deleting the oldest restore point..." );
    }

    /// <summary>
    /// Checks if vssadmin.exe exists.
    /// </summary>
    public static bool IsAvailable()
        => File.Exists( VssAdminExe );

    protected override ImageSource? BaseIcon
        => ActionIcons.RestorePoints;

    public override CleanupCategory Category
        => CleanupCategory.Windows;
}
