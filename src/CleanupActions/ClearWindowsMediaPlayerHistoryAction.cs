using Microsoft.Win32;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action clears the Windows Media Player history (recently played files and URLs).
/// </summary>
public sealed class ClearWindowsMediaPlayerHistoryAction : RecentListAction
{
    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Clear Windows Media Player history";
        processingText = "Clearing Windows Media Player history...";
        firstInfoLine = "This action will clear the Windows Media Player history";
        secondInfoLine = "(recently played files and URLs).";
        CurrentUserMruLists.Add( @"Software\Microsoft\MediaPlayer\Player\RecentFileList" );
        CurrentUserMruLists.Add( @"Software\Microsoft\MediaPlayer\Player\RecentURLList" );
    }

    /// <summary>
    /// Checks if Windows Media Player has been used by this user.
    /// </summary>
    public static bool IsAvailable()
        => FileSystemUtilities.RegistryKeyExists( Registry.CurrentUser , @"Software\Microsoft\MediaPlayer\Player" );
}
