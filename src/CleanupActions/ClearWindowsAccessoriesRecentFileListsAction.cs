using Microsoft.Win32;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action clears the recent file lists of Paint and WordPad.
/// </summary>
public sealed class ClearWindowsAccessoriesRecentFileListsAction : RecentListAction
{
    private static readonly string[] MruLists =
    [
        @"Software\Microsoft\Windows\CurrentVersion\Applets\Paint\Recent File List",
        @"Software\Microsoft\Windows\CurrentVersion\Applets\Wordpad\Recent File List",
    ];

    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Clear Paint and WordPad recent file lists";
        processingText = "Clearing Paint and WordPad recent file lists...";
        firstInfoLine = "This action will clear the recent file lists of Paint and WordPad.";
        secondInfoLine = string.Empty;
        CurrentUserMruLists.AddRange( MruLists );
    }

    /// <summary>
    /// Checks if one of the recent file lists exists.
    /// </summary>
    public static bool IsAvailable()
        => MruLists.Any( key => FileSystemUtilities.RegistryKeyExists( Registry.CurrentUser , key ) );
}
