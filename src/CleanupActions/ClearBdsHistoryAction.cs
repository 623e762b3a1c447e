using Microsoft.Win32;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action clears the closed files and projects lists of all Delphi / RAD Studio versions.
/// </summary>
public sealed class ClearBdsHistoryAction : RecentListAction
{
    private static readonly string[] ProductKeys =
    [
        @"Software\Embarcadero\BDS",
        @"Software\CodeGear\BDS",
        @"Software\Borland\BDS",
    ];

    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Clear Delphi / RAD Studio history";
        processingText = "Clearing Delphi / RAD Studio history...";
        firstInfoLine = "This action will clear the Delphi / RAD Studio history";
        secondInfoLine = "(closed files and closed projects of all versions).";

        foreach( string productKey in ProductKeys )
        {
            using RegistryKey? key = Registry.CurrentUser.OpenSubKey( productKey );
            foreach( string version in key?.GetSubKeyNames() ?? [] )
            {
                CurrentUserMruLists.Add( $@"{productKey}\{version}\Closed Files" );
                CurrentUserMruLists.Add( $@"{productKey}\{version}\Closed Projects" );
            }
        }
    }

    /// <summary>
    /// Checks if some version of Delphi / RAD Studio has been used by this user.
    /// </summary>
    public static bool IsAvailable()
        => ProductKeys.Any( key => FileSystemUtilities.RegistryKeyExists( Registry.CurrentUser , key ) );
}
