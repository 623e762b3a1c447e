namespace SystemCleanup.CleanupActions;

/// <summary>
/// The rules that decide which files the actions may take, which directories the scan skips and which
/// actions may run.
/// </summary>
public static class CleanupRules
{
    private const long WeekSeconds = 7 * 24 * 60 * 60;

    private static readonly string[] RecycleBinNames = [ "$Recycle.Bin" , "RECYCLER" , "RECYCLED" ];

    private static readonly string[] SkippedWindowsSubdirectories = [ "WinSxS" , "Installer" , "assembly" , "System32" , "SysWOW64" ];

    /// <summary>
    /// Directories in which global masks match nothing: the Windows directory, the program files folders and ProgramData.
    /// </summary>
    public static IReadOnlyList<string> ProtectedDirectories { get; } =
        ExistingFolders( Environment.SpecialFolder.Windows , Environment.SpecialFolder.ProgramFiles ,
                         Environment.SpecialFolder.ProgramFilesX86 , Environment.SpecialFolder.CommonApplicationData );

    /// <summary>
    /// Directories the scan never enters: the program files folders and the user's documents and media.
    /// </summary>
    public static IEnumerable<string> SkippedUserAndProgramDirectories
        => ExistingFolders( Environment.SpecialFolder.ProgramFiles , Environment.SpecialFolder.ProgramFilesX86 ,
                            Environment.SpecialFolder.MyDocuments , Environment.SpecialFolder.MyPictures ,
                            Environment.SpecialFolder.MyMusic , Environment.SpecialFolder.MyVideos );

    public static bool IsInProtectedDirectory( string fileName , IReadOnlyList<string> protectedDirectories )
        => protectedDirectories.Any( directory => IsBelow( fileName , directory ) );

    /// <summary>
    /// A global mask is not tied to a place, such as "*.tmp" or "*\Thumbs.db".
    /// </summary>
    public static bool IsGlobalMask( string mask )
        => mask.StartsWith( '*' );

    /// <summary>
    /// Whether a file was last accessed long enough ago for the chosen file protection.
    /// </summary>
    public static bool IsOldEnough( string fileProtection , SmartFileProtection smartFileProtection , DateTime lastAccessTime , DateTime now , long upTimeSeconds )
        => fileProtection switch
        {
            SystemCleanupConstants.FileProtectionNone => true,
            SystemCleanupConstants.FileProtectionUptime => lastAccessTime < now.AddSeconds( -upTimeSeconds ),
            SystemCleanupConstants.FileProtectionWeek => lastAccessTime < now.AddSeconds( -WeekSeconds ),
            SystemCleanupConstants.FileProtectionSmart => IsOldEnough( smartFileProtection == SmartFileProtection.WindowsSession
                                                                           ? SystemCleanupConstants.FileProtectionUptime
                                                                           : SystemCleanupConstants.FileProtectionWeek ,
                                                                       smartFileProtection , lastAccessTime , now , upTimeSeconds ),
            _ => false,
        };

    /// <summary>
    /// The protection period every action keeps whatever its smart choice, so the scan can skip younger files.
    /// </summary>
    public static long GetDelayLastAccessSeconds( string fileProtection , long upTimeSeconds )
        => fileProtection switch
        {
            SystemCleanupConstants.FileProtectionUptime => upTimeSeconds,
            SystemCleanupConstants.FileProtectionWeek => WeekSeconds,
            SystemCleanupConstants.FileProtectionSmart => Math.Min( upTimeSeconds , WeekSeconds ),
            _ => 0,
        };

    public static bool IsInRecycleBin( string fileName )
        => fileName.Split( [ Path.DirectorySeparatorChar , Path.AltDirectorySeparatorChar ] )
                   .Any( segment => RecycleBinNames.Contains( segment , StringComparer.OrdinalIgnoreCase ) );

    /// <summary>
    /// A directory below the temp directory or below the Windows Temp directory (not those themselves).
    /// </summary>
    public static bool IsTemporaryDirectory( string directory , string windowsDirectory , string tempDirectory )
        => IsBelow( directory , tempDirectory ) || IsBelow( directory , Path.Combine( windowsDirectory , "Temp" ) );

    /// <summary>
    /// An action may run when it applies to this computer and has the rights it needs.
    /// </summary>
    public static bool CanExecute( CleanupActionBase action , bool isAdministrator )
        => action.IsApplicable && ( isAdministrator || !action.RequiresAdministrator );

    /// <summary>
    /// The system directories the scan never enters.
    /// </summary>
    public static IEnumerable<string> GetSkippedDirectories( string windowsDirectory , IEnumerable<string> drives )
        => SkippedWindowsSubdirectories.Select( name => Path.Combine( windowsDirectory , name ) )
                                       .Concat( drives.Select( drive => Path.Combine( drive , "System Volume Information" ) ) );

    private static bool IsBelow( string path , string directory )
        => path.StartsWith( directory.TrimEnd( Path.DirectorySeparatorChar ) + Path.DirectorySeparatorChar , StringComparison.OrdinalIgnoreCase );

    private static List<string> ExistingFolders( params Environment.SpecialFolder[] folders )
        => folders.Select( Environment.GetFolderPath ).Where( folder => folder.Length > 0 ).ToList();
}
