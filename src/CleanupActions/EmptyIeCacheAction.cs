using System.Windows.Media;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action empties the Internet Explorer (WinINet) cache; the cookies are kept.
/// </summary>
public sealed class EmptyIeCacheAction : SpecialCleanupAction
{
    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Empty Internet Explorer (WinINet) cache";
        processingText = "Emptying Internet Explorer (WinINet) cache...";
        firstInfoLine = "This action will empty the Internet Explorer (WinINet) cache";
        secondInfoLine = "(the cookies are kept).";
    }

    protected override void ExecuteCleanup()
    {
        base.ExecuteCleanup();
        FileSystemUtilities.DeleteInternetExplorerCache( true , false );
    }

    protected override CleanupNeeded CheckCleanupNeeded()
        => ToCleanupNeeded( FileSystemUtilities.InternetExplorerCacheHasEntries() );

    protected override ImageSource? BaseIcon
        => ActionIcons.InternetExplorer;

    public override CleanupCategory Category
        => CleanupCategory.Browsers;
}
