using System.Globalization;
using System.Net.Http;
using System.Windows;

namespace Ixsavik.Shared;

/// <summary>
/// Asks the update server for the newest version of a product and compares it with the current one.
/// Versions are dates (yyyy-MM-dd).
/// </summary>
public static class UpdateCheck
{
    /// <summary>
    /// The setting (an environment variable) that holds the base URL of the update server.
    /// </summary>
    public const string ServerSetting = "IXSAVIK_UPDATE_URL";

    private const string VersionFormat = "yyyy-MM-dd";

    /// <summary>
    /// Checks at the user's request and always tells the outcome.
    /// </summary>
    public static async Task CheckNowAsync( Window owner , string productName , string currentVersion , Action<DateTime>? saveLastUpdateCheck )
    {
        string message;
        MessageBoxImage icon = MessageBoxImage.Information;
        try
        {
            string? newerVersion = await GetNewerVersionAsync( productName , currentVersion );
            saveLastUpdateCheck?.Invoke( DateTime.Now );
            message = newerVersion is null
                ? $"{productName} is up to date (version {currentVersion})."
                : NewerVersionText( productName , newerVersion );
        }
        catch( Exception ex )
        {
            message = "The update check failed: " + ex.Message;
            icon = MessageBoxImage.Warning;
        }

        MessageBox.Show( owner , message , productName , MessageBoxButton.OK , icon );
    }

    /// <summary>
    /// Checks when one is due, tells the user only of a newer version and stays silent on failure.
    /// </summary>
    public static async Task CheckAtStartupAsync( Window owner , string productName , string currentVersion , DateTime? lastUpdateCheck ,
                                                  Action<DateTime> saveLastUpdateCheck , UpdateCheckFrequency frequency )
    {
        if( !IsCheckDue( frequency , lastUpdateCheck , DateTime.Now ) )
            return;

        string? newerVersion;
        try
        {
            newerVersion = await GetNewerVersionAsync( productName , currentVersion );
        }
        catch( Exception ) //< A failed check at startup is not worth a message; the next start tries again.
        {
            return;
        }

        saveLastUpdateCheck( DateTime.Now );
        if( newerVersion != null )
            MessageBox.Show( owner , NewerVersionText( productName , newerVersion ) , productName , MessageBoxButton.OK , MessageBoxImage.Information );
    }

    /// <summary>
    /// A check is due when a day, a week or a month has passed since the last one, or there was none.
    /// </summary>
    internal static bool IsCheckDue( UpdateCheckFrequency frequency , DateTime? lastUpdateCheck , DateTime now )
        => frequency switch
        {
            UpdateCheckFrequency.Daily => lastUpdateCheck is not { } last || now >= last.AddDays( 1 ),
            UpdateCheckFrequency.Weekly => lastUpdateCheck is not { } last || now >= last.AddDays( 7 ),
            UpdateCheckFrequency.Monthly => lastUpdateCheck is not { } last || now >= last.AddMonths( 1 ),
            _ => false,
        };

    /// <summary>
    /// Reads the newest version from the update server: the newer version, or null when the current one is the newest.
    /// </summary>
    internal static async Task<string?> GetNewerVersionAsync( string productName , string currentVersion )
    {
        string baseUrl = Environment.GetEnvironmentVariable( ServerSetting ) is { Length: > 0 } url
            ? url
            : throw new InvalidOperationException( $"No update server is set (the setting {ServerSetting} is empty)." );

        using HttpClient client = new() { Timeout = TimeSpan.FromSeconds( 30 ) };
        string newestVersion = ( await client.GetStringAsync( baseUrl + productName.Replace( " " , string.Empty ) + ".txt" ) ).Trim();

        return ParseVersion( newestVersion ) > ParseVersion( currentVersion )
            ? newestVersion
            : null;
    }

    private static DateTime ParseVersion( string version )
        => DateTime.ParseExact( version , VersionFormat , CultureInfo.InvariantCulture );

    private static string NewerVersionText( string productName , string newerVersion )
        => $"A newer version of {productName} is available: {newerVersion}.";
}
