using System.Diagnostics;
using SystemCleanup.CleanupActions;

namespace SystemCleanup.Tests;

public class CleanupTests
{
    /// <summary>
    /// Ten days, so the files are older than the week that FileProtectionWeek spares and all three
    /// actions take theirs.
    /// </summary>
    private static readonly TimeSpan Old = TimeSpan.FromDays( 10 );

    [Fact]
    public void CleanupDeletesTheMatchedFilesOfTheEnabledActionsOnly()
    {
        using TestFolder folder = new();
        string cache = Path.Combine( folder.Root , "local" , "npm-cache" , "_cacache" );
        string[] cacheFiles =
        [
            folder.CreateFile( "local/npm-cache/_cacache/index-v5/1a/entry" , Old ),
            folder.CreateFile( "local/npm-cache/_cacache/content-v2/sha512/blob" , Old ),
        ];
        string temporary = folder.CreateFile( "work/a.tmp" , Old );
        string backup = folder.CreateFile( "work/b.bak" , Old );

        CleanupActionList list = new();
        EmptyNpmCacheAction npmCache = new();
        DeleteTemporaryFilesAction temporaryFiles = new();
        DeleteBackupFilesAction backupFiles = new();
        list.AddCleanupAction( npmCache , true );
        list.AddCleanupAction( temporaryFiles , true );
        list.AddCleanupAction( backupFiles , true );
        // The backup file is checked as well, so the disabled action still holds a file when
        // Cleanup runs.
        foreach( string file in cacheFiles.Append( temporary ).Append( backup ) )
            list.CheckFile( file , SystemCleanupConstants.FileProtectionWeek );

        // Indexes follow the order of AddCleanupAction: 0 npm cache, 1 temporary files, 2 backup
        // files.
        list.SetEnabled( 0 , true );
        list.SetEnabled( 1 , true );
        list.SetEnabled( 2 , false );
        list.Cleanup();

        Assert.All( cacheFiles.Append( temporary ) , file => Assert.False( File.Exists( file ) ) );
        // Only the contents of the cache go; the emptied _cacache directory itself stays, as the
        // only entry of its parent.
        Assert.Equal( [ cache ] , Directory.GetFileSystemEntries( Path.GetDirectoryName( cache )! ) );
        Assert.Empty( Directory.GetFileSystemEntries( cache ) );
        Assert.True( File.Exists( backup ) );
        Assert.Empty( npmCache.FileList );
        Assert.Empty( temporaryFiles.FileList );
        // A disabled action keeps its list, while the enabled ones empty theirs after cleaning.
        Assert.Equal( [ backup ] , backupFiles.FileList );
        Assert.Empty( list.Errors );
    }

    [Fact]
    public void ACacheOfARunningApplicationIsNotCleanedAndTheListRecordsWhy()
    {
        using TestFolder folder = new();
        string file = folder.CreateFile( "cache/f.bin" , Old );
        RunningApplicationCacheAction action = new( Path.Combine( folder.Root , "cache" ) );
        CleanupActionList list = new();
        list.AddCleanupAction( action , true );
        list.AddCleanupAction( new DeleteTemporaryFilesAction() , true );
        list.CheckFile( file , SystemCleanupConstants.FileProtectionNone );
        list.SetEnabled( 0 , true );
        list.SetEnabled( 1 , true );

        // The action's process name is this test process, so it counts as running; it is reported
        // once in Errors and its file stays.
        list.Cleanup();

        (CleanupActionBase failed , string message) = Assert.Single( list.Errors );
        Assert.Same( action , failed );
        Assert.Contains( "The test host" , message );
        Assert.True( File.Exists( file ) );
    }

    /// <summary>
    /// The cache of an application whose process is the one running the tests.
    /// </summary>
    private sealed class RunningApplicationCacheAction( string cacheDirectory ) : ClosedAppCacheAction
    {
        protected override string ApplicationName
            => "The test host";

        protected override IReadOnlyList<string> ProcessNames
            => [ Process.GetCurrentProcess().ProcessName ];

        protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
        {
            caption = ApplicationName;
            specification = [ Path.Combine( cacheDirectory , "*" ) ];
            // This is set although the test passes FileProtectionNone, so age plays no part here.
            smartFileProtection = SmartFileProtection.WindowsSession;
        }

        public override CleanupCategory Category
            => CleanupCategory.Applications;
    }
}
