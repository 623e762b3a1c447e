using System.Windows.Media;
using Ixsavik.Shared;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// Base of cleanup actions that delete files matching masks under certain conditions.
/// </summary>
public abstract class FileMaskCleanupAction : CleanupActionBase
{
    protected FileMaskCleanupAction()
    {
        // A virtual call from the constructor: derived field initializers have run, but derived
        // constructor bodies have not.
        Initialize( out string caption , out _specification , out _smartFileProtection );
        Caption = caption;
        // SecondInfoLine throws while this is empty, so a value from SystemCleanupConstants must
        // be assigned before the info lines are shown.
        FileProtection = string.Empty; //< Must be initialized before usage (mostly it should be set by GUI).
    }

    private readonly IReadOnlyList<string> _specification;
    protected abstract void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection );
    public IReadOnlyList<string> Specification
        => _specification;

    private readonly SmartFileProtection _smartFileProtection;
    public SmartFileProtection SmartFileProtection
        => _smartFileProtection;

    private readonly List<string> _fileList = [];
    public IReadOnlyList<string> FileList
        => _fileList;

    /// <summary>
    /// Reflects only the last scan through CheckFile; it reads No before any scan and again after
    /// ExecuteCleanup clears the list.
    /// </summary>
    public override CleanupNeeded CleanupNeeded
        => _fileList.Count > 0
            ? CleanupNeeded.Yes
            : CleanupNeeded.No;

    public override ImageSource Icon
        => ActionIcons.Files( CleanupNeeded );

    public override string FirstInfoLine
        => _fileList.Count switch
        {
            0 => "No files found.",
            1 => "One file found.",
            _ => $"{_fileList.Count} files found.",
        };

    public override string SecondInfoLine
    {
        get
        {
            // An empty value means the protection was never chosen; an unknown non-empty value
            // yields an empty line instead.
            if( string.IsNullOrEmpty( FileProtection ) )
                throw new InvalidOperationException( $"{nameof( FileMaskCleanupAction )}.{nameof( SecondInfoLine )} -> {nameof( FileProtection )} not set!" );

            if( FileProtection == SystemCleanupConstants.FileProtectionNone )
                return "File protection: None";

            if( FileProtection == SystemCleanupConstants.FileProtectionUptime )
                return "File protection: Windows session";

            if( FileProtection == SystemCleanupConstants.FileProtectionWeek )
                return "File protection: Last week";

            // Any smart value other than WindowsSession is shown as last week.
            if( FileProtection == SystemCleanupConstants.FileProtectionSmart )
            {
                return _smartFileProtection switch
                {
                    SmartFileProtection.WindowsSession => "File protection: Windows session (smart)",
                    _ => "File protection: Last week (smart)",
                };
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Checks whether file is subject to deletion. Files in protected directories are not matched by global masks.
    /// </summary>
    protected virtual bool IsCandidate( string fileName )
    {
        // Computed once per file, because it does not depend on the mask being checked.
        bool inProtectedDirectory = CleanupRules.IsInProtectedDirectory( fileName , CleanupRules.ProtectedDirectories );
        foreach( string item in _specification )
        {
            if( inProtectedDirectory && CleanupRules.IsGlobalMask( item ) )
                continue; //< Do not delete files from protected directories if a global mask is used.

            // Masks are tested one by one so that a global mask can be skipped on its own while
            // specific masks still apply.
            if( FileSystemUtilities.MatchesAnyMask( fileName , [ item ] ) )
                return true;
        }

        return false;
    }

    /// <summary>
    /// Determines whether a file is subject to deletion.
    /// </summary>
    /// <returns><c>true</c> if the file may be deleted now, <c>false</c> otherwise.</returns>
    public bool CheckFile( string fileName , string fileProtection )
    {
        if( !IsCandidate( fileName ) )
            return false;

        // The last access time, not the modification time, decides whether the file is old enough.
        DateTime lastAccessTime;
        try
        {
            lastAccessTime = FileSystemUtilities.GetFileLastAccessTime( fileName );
        }
        catch( Exception ) //< If the exception is due to file deletion by another process, the file will not be deleted anyway.
        {
            // With the current time the file counts as just used, so no protection period lets it
            // through.
            lastAccessTime = DateTime.Now; //< This way the file will definitely survive this cleanup.
        }

        if( !CleanupRules.IsOldEnough( fileProtection , _smartFileProtection , lastAccessTime , DateTime.Now , SystemUtilities.UpTimeSeconds() ) )
            return false;

        // Not deduplicated; checking the same path twice lists it twice, and the second delete
        // fails silently.
        _fileList.Add( fileName );
        return true;
    }

    /// <summary>
    /// Directories to remove (if empty) once the files are deleted.
    /// <para>
    /// The default implementation returns nothing.
    /// </para>
    /// </summary>
    protected virtual IEnumerable<string> GetDirectoriesToRemoveWhenEmpty( IReadOnlyList<string> files )
        => [];

    /// <summary>
    /// Lists the directories below <paramref name="root"/> that lie on the way to <paramref name="files"/>
    /// (so a cascade deletion can remove them as well once they are empty).
    /// </summary>
    protected static IEnumerable<string> DirectoriesBelow( IEnumerable<string> files , string root )
    {
        // The root is normalised so that "C:\A" and "C:\A\" both give the prefix "C:\A\", which
        // also keeps "C:\AB\x" from matching.
        string prefix = root.TrimEnd( Path.DirectorySeparatorChar ) + Path.DirectorySeparatorChar;

        foreach( string file in files.Where( f => f.StartsWith( prefix , StringComparison.OrdinalIgnoreCase ) ) )
        {
            string? directory = Path.GetDirectoryName( file );
            // Stops at the first parent shorter than the prefix, so the root itself is never
            // listed. For "C:\A\b\c\f.tmp" with root "C:\A" this yields "C:\A\b\c", then "C:\A\b".
            // Shared parents repeat; the caller removes duplicates.
            while( directory != null && directory.Length >= prefix.Length )
            {
                yield return directory;

                directory = Path.GetDirectoryName( directory );
            }
        }
    }

    /// <inheritdoc/>
    protected override void ExecuteCleanup()
    {
        // Directories are determined before the deletion.
        List<string> directories = [ .. GetDirectoriesToRemoveWhenEmpty( _fileList ).Distinct( StringComparer.OrdinalIgnoreCase ) ];

        for( int i = 0; i < _fileList.Count; i++ )
        {
            // Percent of files processed, rounded: file 1 of 3 shows 33%, file 3 of 3 shows 100%.
            RaiseUpdateStatus( $"{Caption}  {( int )Math.Round( ( double )( i + 1 ) / _fileList.Count * 100.0 )}%" );

            try
            {
                // File.Delete refuses read-only files, so that attribute is cleared first.
                FileAttributes att = File.GetAttributes( _fileList[i] );
                if( att.HasFlag( FileAttributes.ReadOnly ) )
                    File.SetAttributes( _fileList[i] , att & ~FileAttributes.ReadOnly ); //< Remove this attribute.

                // Files that are locked or already gone are skipped without stopping the loop.
                File.Delete( _fileList[i] );
            }
            catch( Exception )
            {
            }
        }

        // Cleared even when some deletions failed, so CleanupNeeded reads No until the next scan.
        _fileList.Clear();

        // Children are removed before parents.
        foreach( string directory in directories.OrderByDescending( d => d.Length ) )
            FileSystemUtilities.RemoveDirectoryIfEmpty( directory );
    }

    /// <summary>
    /// This method makes it possible to reset FileList.
    /// </summary>
    public void ResetFileList()
    {
        _fileList.Clear();
    }
}
