namespace Ixsavik.Shared;

/// <summary>
/// Walks a directory tree on a background thread and reports what it finds on the thread that called
/// <see cref="Start"/>. Hidden and system entries are included; reparse points (junctions, links) are not
/// followed, and directories that cannot be read are skipped.
/// </summary>
public class DirectoryScanner
{
    private static readonly EnumerationOptions Options = new()
    {
        AttributesToSkip = FileAttributes.ReparsePoint,
        IgnoreInaccessible = true,
        MatchType = MatchType.Win32,
    };

    private CancellationTokenSource _stop = new();
    private SynchronizationContext? _context;
    private volatile bool _active;

    public bool Recursive { get; set; }

    /// <summary>
    /// A Directory.EnumerateFiles pattern; "*.*" means all files.
    /// </summary>
    public string FileMask { get; set; } = "*.*";

    public string Directory { get; set; } = string.Empty;

    /// <summary>
    /// Directories skipped with everything below them, compared without case.
    /// </summary>
    public List<string> ExcludeDirs { get; } = [];

    /// <summary>
    /// Seconds: a file last accessed less than this long ago is not reported; 0 reports all.
    /// </summary>
    public long DelayLastAccess { get; set; }

    /// <summary>
    /// True from <see cref="Start"/> until the walk ends.
    /// </summary>
    public bool Active
        => _active;

    public event EventHandler<string>? DirectoryFound;
    public event EventHandler<string>? FileFound;

    /// <summary>
    /// Raised once when a walk ends, finished or stopped, after <see cref="Active"/> is false again.
    /// </summary>
    public event Action<object?>? Ready;

    public void Start()
    {
        _context = SynchronizationContext.Current;
        _stop = new CancellationTokenSource();
        _active = true;

        string root = Directory;
        string fileMask = FileMask;
        bool recursive = Recursive;
        string[] excludeDirs = ExcludeDirs.Select( directory => directory.TrimEnd( Path.DirectorySeparatorChar ) ).ToArray();
        DateTime accessedBefore = DelayLastAccess > 0
            ? DateTime.Now.AddSeconds( -DelayLastAccess )
            : DateTime.MaxValue;
        CancellationToken stop = _stop.Token;

        new Thread( () => Walk( root , fileMask , recursive , excludeDirs , accessedBefore , stop ) ) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Asks the walk to end early and returns at once, since the walk may be waiting on this thread.
    /// </summary>
    public void Stop()
    {
        _stop.Cancel();
    }

    private void Walk( string root , string fileMask , bool recursive , string[] excludeDirs , DateTime accessedBefore , CancellationToken stop )
    {
        try
        {
            Stack<string> pending = new();
            pending.Push( root );
            while( pending.Count > 0 && !stop.IsCancellationRequested )
            {
                string directory = pending.Pop();
                if( IsExcluded( directory , excludeDirs ) )
                    continue;

                Report( () => DirectoryFound?.Invoke( this , directory ) );
                try
                {
                    DirectoryInfo info = new( directory );
                    foreach( FileInfo file in info.EnumerateFiles( fileMask , Options ) )
                    {
                        if( stop.IsCancellationRequested )
                            break;

                        if( file.LastAccessTime < accessedBefore )
                            Report( () => FileFound?.Invoke( this , file.FullName ) );
                    }

                    if( recursive )
                    {
                        // Pushed in reverse, so the subdirectories are visited in the order they are listed.
                        foreach( DirectoryInfo subdirectory in info.EnumerateDirectories( "*" , Options ).Reverse() )
                            pending.Push( subdirectory.FullName );
                    }
                }
                catch( Exception ex ) when( ex is IOException or UnauthorizedAccessException )
                {
                }
            }
        }
        finally
        {
            Report( () =>
            {
                _active = false;
                Ready?.Invoke( this );
            } );
        }
    }

    private static bool IsExcluded( string directory , string[] excludeDirs )
    {
        string trimmed = directory.TrimEnd( Path.DirectorySeparatorChar );
        return excludeDirs.Any( excluded => trimmed.Equals( excluded , StringComparison.OrdinalIgnoreCase )
                                            || trimmed.StartsWith( excluded + Path.DirectorySeparatorChar , StringComparison.OrdinalIgnoreCase ) );
    }

    private void Report( Action report )
    {
        if( _context == null )
            report();
        else
            _context.Send( _ => report() , null );
    }
}
