namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action clears the recently used commands list of the Run dialog (Win+R).
/// </summary>
public sealed class ClearWindowsRunMruAction : RecentListAction
{
    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Clear Run dialog (Win+R) recently used commands list";
        processingText = "Clearing Run dialog recently used commands list...";
        firstInfoLine = "This action will clear the recently used commands list of the Run dialog (Win+R).";
        secondInfoLine = string.Empty;
        CurrentUserMruLists.Add( @"Software\Microsoft\Windows\CurrentVersion\Explorer\RunMRU" );
    }
}
