namespace SystemCleanup.CleanupActions;

/// <summary>
/// Runs <c>DISM /Online /Cleanup-Image /StartComponentCleanup</c>, which removes superseded versions of Windows
/// components from the component store (WinSxS). Needs administrator rights and can take a long time.
/// </summary>
public sealed class CleanupComponentStoreAction : SpecialCleanupAction
{
    /// <summary>
    /// Built from the Windows directory on each access rather than cached, so IsAvailable and the
    /// cleanup both check the current location.
    /// </summary>
    private static string DismExe => Path.Combine(FileSystemUtilities.GetWindowsDirectory(), "System32", "dism.exe");

    public override bool RequiresAdministrator => true;

    protected override void Initialize(out string caption, out string processingText,
        out string firstInfoLine, out string secondInfoLine)
    {
        caption = "Clean up Windows component store (DISM)";
        processingText = "Cleaning up the Windows component store... (this can take a long time)";
        firstInfoLine = "This action will remove superseded versions of Windows components";
        secondInfoLine = "(DISM /StartComponentCleanup). This can take a long time.";
    }

    protected override void ExecuteCleanup()
    {
        // The base step runs first so any shared preparation happens before the restart check can
        // abort the action.
        base.ExecuteCleanup();
        // DISM refuses or misbehaves while an update is waiting for a restart, so the action fails
        // early with a message the user can act on; the error ends up in the list's collected
        // failures.
        if (IsRestartPending(FileSystemUtilities.GetWindowsDirectory()))
        {
            throw new InvalidOperationException(
                "Windows is waiting for a restart to finish installing updates. Restart the computer first; the component store was not cleaned up.");
        }
        // Blocks until DISM exits, which can take a long time, so the whole cleanup run waits on
        // it.
        RunAndWait(DismExe, "/Online /Cleanup-Image /StartComponentCleanup", "Cleaning up the Windows component store...");
    }

    /// <summary>True while Windows has updates installed but not yet applied after a restart.</summary>
    internal static bool IsRestartPending(string windowsDirectory) =>
        File.Exists(Path.Combine(windowsDirectory, "WinSxS", "pending.xml"));

    /// <summary>
    /// Only checks that dism.exe exists; administrator rights are signalled separately through
    /// RequiresAdministrator.
    /// </summary>
    public static bool IsAvailable() => File.Exists(DismExe);

    protected override System.Windows.Media.ImageSource? BaseIcon => ActionIcons.ComponentStore;
    public override CleanupCategory Category => CleanupCategory.Windows;
}
