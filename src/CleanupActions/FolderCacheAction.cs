/*
 * Turns a list of cache directories into one directory\* mask each for the file-mask base. After
 * deletion, it has the base remove the emptied subdirectories below each cache root. Subclasses
 * supply the directories through InitializeCache, which runs inside the base constructor through
 * the sealed Initialize.
 */
namespace SystemCleanup.CleanupActions;

/// <summary>
/// Base of cleanup actions that clean entire cache directories.
/// </summary>
public abstract class FolderCacheAction : FileMaskCleanupAction
{
    protected FolderCacheAction()
    {
    }

    /// <summary>
    /// This initializer runs before the base constructor, which calls Initialize and replaces the
    /// value, so the assigned list is kept.
    /// </summary>
    private IReadOnlyList<string> _cacheDirectories = [];
    public IReadOnlyList<string> CacheDirectories
        => _cacheDirectories;

    protected static string LocalAppData
        => Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData );

    protected abstract void InitializeCache( out string caption , out IReadOnlyList<string> cacheDirectories , out SmartFileProtection smartFileProtection );

    protected sealed override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        InitializeCache( out caption , out IReadOnlyList<string> cacheDirectories , out smartFileProtection );
        _cacheDirectories = cacheDirectories;
        // For example, [ %LOCALAPPDATA%\Yarn\Cache ] becomes [ %LOCALAPPDATA%\Yarn\Cache\* ], so
        // each cache directory yields exactly one mask.
        specification = cacheDirectories.Select( directory => Path.Combine( directory , "*" ) ).ToList();
    }

    /// <summary>
    /// Checks if at least one of the directories exists.
    /// </summary>
    protected static bool AnyDirectoryExists( params string[] directories )
        => directories.Any( Directory.Exists );

    /// <inheritdoc/>
    protected override IEnumerable<string> GetDirectoriesToRemoveWhenEmpty( IReadOnlyList<string> files )
        => _cacheDirectories.SelectMany( directory => DirectoriesBelow( files , directory ) );
}
