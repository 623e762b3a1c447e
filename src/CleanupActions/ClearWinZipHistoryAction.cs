using Microsoft.Win32;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action clears the WinZip history (recently used archives and extraction paths).
/// </summary>
public sealed class ClearWinZipHistoryAction : RecentListAction
{
    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Clear WinZip history";
        processingText = "Clearing WinZip history...";
        firstInfoLine = "This action will clear the WinZip history";
        secondInfoLine = "(recently used archives and extraction paths).";
        CurrentUserMruLists.Add( @"Software\Nico Mak Computing\WinZip\filemenu" );
        CurrentUserMruLists.Add( @"Software\Nico Mak Computing\WinZip\extract" );
    }

    /// <summary>
    /// Checks if WinZip has been used by this user.
    /// </summary>
    public static bool IsAvailable()
        => FileSystemUtilities.RegistryKeyExists( Registry.CurrentUser , @"Software\Nico Mak Computing\WinZip" );
}
