using System.Net;
using System.Net.Sockets;
using Ixsavik.Shared;

namespace SystemCleanup.Tests;

public class UpdateCheckTests
{
    /// <summary>
    /// Versions are dates. The same date or an older one gives no newer version.
    /// </summary>
    private const string CurrentVersion = "2026-10-15";

    [Theory]
    [InlineData( UpdateCheckFrequency.Daily , null , true )]
    [InlineData( UpdateCheckFrequency.Daily , 23 , false )]
    [InlineData( UpdateCheckFrequency.Daily , 24 , true )]
    [InlineData( UpdateCheckFrequency.Weekly , 6 * 24 , false )]
    [InlineData( UpdateCheckFrequency.Weekly , 7 * 24 , true )]
    [InlineData( UpdateCheckFrequency.Monthly , 29 * 24 , false )]
    [InlineData( UpdateCheckFrequency.Monthly , 30 * 24 , true )]
    [InlineData( UpdateCheckFrequency.Never , null , false )]
    public void ACheckIsDueAfterTheChosenPeriod( UpdateCheckFrequency frequency , int? hoursSinceLastCheck , bool expected )
    {
        // A fixed "now" keeps the result independent of the clock.
        DateTime now = new( 2026 , 12 , 13 , 12 , 0 , 0 );

        Assert.Equal( expected , UpdateCheck.IsCheckDue( frequency , hoursSinceLastCheck is { } hours ? now.AddHours( -hours ) : null , now ) );
    }

    [Theory]
    [InlineData( "2026-12-01\n" , "2026-12-01" )]
    [InlineData( CurrentVersion , null )]
    [InlineData( "2025-01-01" , null )]
    public async Task TheNewestVersionIsReadFromTheUpdateServer( string served , string? expected )
    {
        using HttpListener server = new();
        string baseUrl = $"http://127.0.0.1:{FreePort()}/updates/";
        server.Prefixes.Add( baseUrl );
        server.Start();
        // Serving starts before the check so the single request gets an answer.
        Task<string> serve = ServeAsync( server , served );

        string? newerVersion = await WithServer( baseUrl , () => UpdateCheck.GetNewerVersionAsync( "System Cleanup" , CurrentVersion ) );

        // The file asked for is the program name without its space, below the base URL's path.
        Assert.Equal( "/updates/SystemCleanup.txt" , await serve );
        Assert.Equal( expected , newerVersion );
    }

    [Fact]
    public async Task TheCheckFailsWithoutAReachableServer()
    {
        await Assert.ThrowsAsync<HttpRequestException>( () => WithServer( $"http://127.0.0.1:{FreePort()}/" , () => UpdateCheck.GetNewerVersionAsync( "System Cleanup" , CurrentVersion ) ) );
        // With no server setting at all, the check throws and names the setting.
        InvalidOperationException unset = await Assert.ThrowsAsync<InvalidOperationException>( () => WithServer( null , () => UpdateCheck.GetNewerVersionAsync( "System Cleanup" , CurrentVersion ) ) );
        Assert.Contains( UpdateCheck.ServerSetting , unset.Message );
    }

    private static async Task<string?> WithServer( string? baseUrl , Func<Task<string?>> check )
    {
        string? saved = Environment.GetEnvironmentVariable( UpdateCheck.ServerSetting );
        // A null baseUrl removes the variable.
        Environment.SetEnvironmentVariable( UpdateCheck.ServerSetting , baseUrl );
        try
        {
            return await check();
        }
        finally
        {
            // The variable is restored even when the check throws.
            Environment.SetEnvironmentVariable( UpdateCheck.ServerSetting , saved );
        }
    }

    /// <summary>
    /// Answers one request with the version text and gives the path asked for.
    /// </summary>
    private static async Task<string> ServeAsync( HttpListener server , string version )
    {
        HttpListenerContext context = await server.GetContextAsync();
        // Disposing the writer closes the output stream, which ends the response.
        using( StreamWriter writer = new( context.Response.OutputStream ) )
            await writer.WriteAsync( version );

        return context.Request.Url!.AbsolutePath;
    }

    private static int FreePort()
    {
        using TcpListener listener = new( IPAddress.Loopback , 0 );
        listener.Start();
        return ( ( IPEndPoint )listener.LocalEndpoint ).Port;
    }
}
