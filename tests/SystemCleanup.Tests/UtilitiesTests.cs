using System.Globalization;
using System.Runtime.InteropServices;
using SystemCleanup.CleanupActions;

namespace SystemCleanup.Tests;

public class UtilitiesTests
{
    [Fact]
    public void ARestartIsPendingWhileWindowsHasPendingUpdates()
    {
        using TestFolder folder = new();
        // An empty root has no pending updates; a pending.xml below WinSxS marks a restart as
        // pending.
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
        // The invariant culture makes the decimal separator "." on any machine.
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

    [Fact]
    public void ACacheEntryIsReadInTheNativeLayout()
    {
        // The 64-bit INTERNET_CACHE_ENTRY_INFOW: the four FILETIMEs from offset 44 (LastAccessTime
        // at 60), the header size at 88.
        byte[] native = new byte[112];
        // The two halves differ, so swapped or shifted halves fail the assert.
        BitConverter.GetBytes( 0x0123456789ABCDEFL ).CopyTo( native , 60 );
        BitConverter.GetBytes( 9 ).CopyTo( native , 88 );
        nint buffer = Marshal.AllocHGlobal( native.Length );
        try
        {
            Marshal.Copy( native , 0 , buffer , native.Length );
            var entry = Marshal.PtrToStructure<NativeMethods.InternetCacheEntryInfo>( buffer );
            Assert.Equal( 0x0123456789ABCDEFL ,
                          ( (long)entry.LastAccessTime.dwHighDateTime << 32 ) | (uint)entry.LastAccessTime.dwLowDateTime );
            Assert.Equal( 9 , entry.HeaderInfoSize );
        }
        finally
        {
            Marshal.FreeHGlobal( buffer );
        }
    }
}
