using Microsoft.Win32;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action clears the recent file lists of Word, Excel and PowerPoint (Office 2007 to 2016 and later).
/// </summary>
public sealed class ClearOfficeRecentFileListsAction : RecentListAction
{
    /// <summary>
    /// The File MRU keys of Office 12.0 to 16.0.
    /// </summary>
    private static readonly string[] MruLists =
    [
        .. from version in Enumerable.Range( 12 , 5 )
           from application in new[] { "Word" , "Excel" , "PowerPoint" }
           select $@"Software\Microsoft\Office\{version}.0\{application}\File MRU",
    ];

    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Clear Microsoft Office recent file lists";
        processingText = "Clearing Microsoft Office recent file lists...";
        firstInfoLine = "This action will clear the Microsoft Office recent file lists";
        secondInfoLine = "(Word, Excel and PowerPoint).";
        CurrentUserMruLists.AddRange( MruLists );
    }

    /// <summary>
    /// Checks if one of the recent file lists exists.
    /// </summary>
    public static bool IsAvailable()
        => MruLists.Any( key => FileSystemUtilities.RegistryKeyExists( Registry.CurrentUser , key ) );
}
