using Microsoft.Win32;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action clears the WinRAR history (recently used archives and extraction paths).
/// </summary>
public sealed class ClearWinRarHistoryAction : RecentListAction
{
    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Clear WinRAR history";
        processingText = "Clearing WinRAR history...";
        firstInfoLine = "This action will clear the WinRAR history";
        secondInfoLine = "(recently used archives and extraction paths).";
        CurrentUserMruLists.Add( @"Software\WinRAR\ArcHistory" );
        CurrentUserMruLists.Add( @"Software\WinRAR\DialogEditHistory\ArcName" );
        CurrentUserMruLists.Add( @"Software\WinRAR\DialogEditHistory\ExtrPath" );
    }

    /// <summary>
    /// Checks if WinRAR has been used by this user.
    /// </summary>
    public static bool IsAvailable()
        => FileSystemUtilities.RegistryKeyExists( Registry.CurrentUser , @"Software\WinRAR" );
}
