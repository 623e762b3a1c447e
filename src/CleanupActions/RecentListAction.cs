/*
 * Base for actions that clear current-user registry MRU lists. Subclasses fill
 * CurrentUserMruLists. The check reports Yes if any listed key holds at least one entry value, and
 * cleanup clears each key through FileSystemUtilities.ClearRecentFileList, after which
 * OnCleanupDone re-runs the check.
 */
using System.Windows.Media;
using Microsoft.Win32;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// Base of the recently used list actions.
/// </summary>
public abstract class RecentListAction : SpecialCleanupAction
{
    protected RecentListAction()
    {
    }

    public override CleanupCategory Category
        => CleanupCategory.RecentlyUsedListsAndHistory;

    protected override ImageSource BaseIcon
        => ActionIcons.Registry;

    /// <summary>
    /// The registry keys of the current user recently used lists (MRU) to clear.
    /// </summary>
    protected readonly List<string> CurrentUserMruLists = [];

    /// <inheritdoc/>
    protected override CleanupNeeded CheckCleanupNeeded()
        => ToCleanupNeeded( CurrentUserMruLists.Any( MruListHasEntries ) );

    /// <inheritdoc/>
    protected override void ExecuteCleanup()
    {
        base.ExecuteCleanup();

        // The keys are cleared in list order, and a failure here propagates out of ExecuteCleanup.
        foreach( string current in CurrentUserMruLists )
            FileSystemUtilities.ClearRecentFileList( current );
    }

    /// <summary>
    /// A missing key counts as empty. The default value (empty name) and the MRUList, MRUListEx and
    /// Max Display values are not entries, compared case-insensitively. Values a and MRUList give
    /// true, while MRUList alone gives false.
    /// </summary>
    internal static bool MruListHasEntries( string subKeyPath )
    {
        using RegistryKey? key = Registry.CurrentUser.OpenSubKey( subKeyPath );
        return key != null
            && key.GetValueNames().Any( name => name.Length > 0
                                                && !name.Equals( "MRUList" , StringComparison.OrdinalIgnoreCase )
                                                && !name.Equals( "MRUListEx" , StringComparison.OrdinalIgnoreCase )
                                                && !name.Equals( "Max Display" , StringComparison.OrdinalIgnoreCase ) );
    }
}
