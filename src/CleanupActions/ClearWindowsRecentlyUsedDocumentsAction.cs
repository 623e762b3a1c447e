namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action clears the Windows list of recently used documents (Explorer RecentDocs).
/// </summary>
public sealed class ClearWindowsRecentlyUsedDocumentsAction : RecentListAction
{
    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Clear Windows recently used documents list";
        processingText = "Clearing Windows recently used documents list...";
        firstInfoLine = "This action will clear the Windows recently used documents list";
        secondInfoLine = "(Explorer RecentDocs).";
        CurrentUserMruLists.Add( @"Software\Microsoft\Windows\CurrentVersion\Explorer\RecentDocs" );
    }
}
