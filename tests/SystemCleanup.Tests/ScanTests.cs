using Ixsavik.Shared;
using SystemCleanup.CleanupActions;

namespace SystemCleanup.Tests;

public class ScanTests
{
    /// <summary>
    /// Two days, well past the DelayLastAccess below. recent.tmp, accessed just now, is held back
    /// by it.
    /// </summary>
    private static readonly TimeSpan Old = TimeSpan.FromDays( 2 );

    [Fact]
    public async Task ScanReportsTheTreeOnceAndTheFoundFilesLandInTheMatchingActions()
    {
        using TestFolder folder = new();
        string scanRoot = Path.Combine( folder.Root , "scan" );
        string oldTemporary = folder.CreateFile( "scan/a.tmp" , Old );
        string subTemporary = folder.CreateFile( "scan/sub/b.tmp" , Old );
        string text = folder.CreateFile( "scan/sub/keep.txt" , Old );
        folder.CreateFile( "scan/recent.tmp" , TimeSpan.Zero );
        // The folder is "Excluded" but "excluded" is the entry added to ExcludeDirs, so exclusion
        // has to ignore case.
        folder.CreateFile( "scan/Excluded/c.tmp" , Old );

        DirectoryScanner scanner = new() { Recursive = true , FileMask = "*.*" , Directory = scanRoot , DelayLastAccess = 3600 };
        scanner.ExcludeDirs.Add( Path.Combine( scanRoot , "excluded" ) );
        List<string> directories = [];
        List<string> files = [];
        List<bool> activeWhenReady = [];
        TaskCompletionSource ready = new();
        scanner.DirectoryFound += ( _ , directory ) => directories.Add( directory );
        scanner.FileFound += ( _ , file ) => files.Add( file );
        scanner.Ready += _ =>
        {
            activeWhenReady.Add( scanner.Active );
            ready.TrySetResult();
        };

        await Task.Run( scanner.Start );
        await ready.Task.WaitAsync( TimeSpan.FromSeconds( 30 ) );
        // The short pause lets a late duplicate event land before the asserts.
        await Task.Delay( 100 );

        // Events may come in any order, hence the sorting. The root itself is reported, but the
        // excluded folder is not.
        Assert.Equal( [ scanRoot , Path.Combine( scanRoot , "sub" ) ] , directories.Order() );
        string[] found = [ .. files.Order() ];
        Assert.Equal( [ oldTemporary , subTemporary , text ] , found );
        // Active is already false by the time Ready fires.
        Assert.Equal( [ false ] , activeWhenReady );
        Assert.False( scanner.Active );

        // As SystemCleanupWindow.HandleFileFound hands them on.
        CleanupActionList list = new();
        DeleteTemporaryFilesAction temporaryFiles = new();
        DeleteBackupFilesAction backupFiles = new();
        list.AddCleanupAction( temporaryFiles , true );
        list.AddCleanupAction( backupFiles , true );
        // CheckFile returns whether any action took the file; keep.txt matches none.
        Assert.Equal( [ true , true , false ] , found.Select( file => list.CheckFile( file , SystemCleanupConstants.FileProtectionNone ) ) );
        Assert.Equal( [ oldTemporary , subTemporary ] , temporaryFiles.FileList );
        Assert.Empty( backupFiles.FileList );
    }

    [Fact]
    public async Task StopEndsTheWalkEarlyAndReadyStillComesOnce()
    {
        using TestFolder folder = new();
        // Fifty folders, so the walk cannot finish before Stop takes effect.
        for( int i = 0; i < 50; i++ )
            folder.CreateFile( $"scan/d{i}/f.txt" , Old );

        DirectoryScanner scanner = new() { Recursive = true , Directory = Path.Combine( folder.Root , "scan" ) };
        int directoriesFound = 0;
        int readyCount = 0;
        TaskCompletionSource ready = new();
        scanner.DirectoryFound += ( _ , _ ) =>
        {
            // Stop is called from inside the event, and no further folder may be reported after
            // it.
            if( ++directoriesFound == 2 )
                scanner.Stop();
        };
        scanner.Ready += _ =>
        {
            readyCount++;
            ready.TrySetResult();
        };

        await Task.Run( scanner.Start );
        await ready.Task.WaitAsync( TimeSpan.FromSeconds( 30 ) );
        await Task.Delay( 100 );

        Assert.Equal( 2 , directoriesFound );
        Assert.Equal( 1 , readyCount );
    }
}
