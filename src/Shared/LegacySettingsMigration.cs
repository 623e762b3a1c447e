namespace Ixsavik.Shared;

/// <summary>
/// Moves the old XML settings of the maker's programs to their JSON files, once.
/// </summary>
public static class LegacySettingsMigration
{
    /// <summary>
    /// The folder under the roaming application data where the old XML settings were kept.
    /// </summary>
    public static string OldRoamingRoot
        => Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) , JsonSettingsFile.CompanyName );

    /// <summary>
    /// Reads the JSON settings; when there are none yet, the old settings are saved as JSON and
    /// <paramref name="afterMigration"/> runs; with neither, new settings are given.
    /// </summary>
    public static T Load<T>( string settingsFile , Func<T?> readOldSettings , Action afterMigration ) where T : class, new()
    {
        if( File.Exists( settingsFile ) )
            return JsonSettingsFile.Load<T>( settingsFile );

        T? oldSettings = readOldSettings();
        if( oldSettings is null )
            return new T();

        JsonSettingsFile.Save( settingsFile , oldSettings );
        afterMigration();
        return oldSettings;
    }

    /// <summary>
    /// Deletes the old settings file, and its folder when that is left empty.
    /// </summary>
    public static void DeleteOldFile( string fileName )
    {
        File.Delete( fileName );

        string? directory = Path.GetDirectoryName( fileName );
        if( directory != null && Directory.Exists( directory ) && !Directory.EnumerateFileSystemEntries( directory ).Any() )
            Directory.Delete( directory );
    }
}
