using System.Text.Json;

namespace Ixsavik.Shared;

/// <summary>
/// Reads and writes the settings of the maker's programs as JSON files.
/// </summary>
public static class JsonSettingsFile
{
    internal const string CompanyName = "Ixsavik";

    private static readonly JsonSerializerOptions Options = new() { WriteIndented = true };

    /// <summary>
    /// The settings file of an application, under the local application data folder.
    /// </summary>
    public static string DefaultPath( string applicationName )
        => Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) , CompanyName , applicationName , applicationName + ".json" );

    /// <summary>
    /// Reads the settings, or gives new ones when the file does not exist.
    /// </summary>
    public static T Load<T>( string fileName ) where T : new()
    {
        if( !File.Exists( fileName ) )
            return new T();

        using FileStream stream = File.OpenRead( fileName );
        return JsonSerializer.Deserialize<T>( stream , Options ) ?? new T();
    }

    public static void Save<T>( string fileName , T settings )
    {
        Directory.CreateDirectory( Path.GetDirectoryName( fileName )! );
        File.WriteAllText( fileName , JsonSerializer.Serialize( settings , Options ) );
    }
}
