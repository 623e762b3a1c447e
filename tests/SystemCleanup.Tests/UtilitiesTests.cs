using System.Globalization;
using SystemCleanup.CleanupActions;

namespace SystemCleanup.Tests;

public class UtilitiesTests
{
    [Fact]
    public void ARestartIsPendingWhileWindowsHasPendingUpdates()
    {
        using TestFolder folder = new();
        Assert.False( CleanupComponentStoreAction.IsRestartPending( folder.Root ) );

        folder.CreateFile( "WinSxS/pending.xml" , TimeSpan.Zero );
        Assert.True( CleanupComponentStoreAction.IsRestartPending( folder.Root ) );
    }

    [Theory]
    [InlineData( -5 , "0 bytes" )]
    [InlineData( 1000 , "1000 bytes" )]
    [InlineData( 1536 , "1.5 KB" )]
    [InlineData( 3 * 1024 * 1024 , "3 MB" )]
    [InlineData( 5368709120 , "5 GB" )]
    [InlineData( 5.0 * 1024 * 1024 * 1024 * 1024 , "5120 GB" )]
    public void DiscSpaceIsShownInTheLargestUnitUpToGigabytes( double bytes , string expected )
    {
        CultureInfo saved = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            Assert.Equal( expected , FileSystemUtilities.FormatDiscSpace( bytes ) );
        }
        finally
        {
            CultureInfo.CurrentCulture = saved;
        }
    }
}
