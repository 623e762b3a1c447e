// The tests change the environment that the actions read their folders from, so none runs in parallel.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace SystemCleanup.Tests;

/// <summary>
/// A temporary folder that the user folders (home, local and roaming application data, temp) point into
/// while a test runs.
/// </summary>
internal sealed class TestFolder : IDisposable
{
    private static readonly string[] Variables = [ "HOME" , "XDG_DATA_HOME" , "XDG_CONFIG_HOME" , "TMPDIR" ];

    private readonly Dictionary<string , string?> _saved = Variables.ToDictionary( name => name , Environment.GetEnvironmentVariable );

    public TestFolder()
    {
        Root = Directory.CreateTempSubdirectory( "SystemCleanup.Tests." ).FullName;
        Environment.SetEnvironmentVariable( "HOME" , Directory.CreateDirectory( Path.Combine( Root , "home" ) ).FullName );
        Environment.SetEnvironmentVariable( "XDG_DATA_HOME" , Directory.CreateDirectory( Path.Combine( Root , "local" ) ).FullName );
        Environment.SetEnvironmentVariable( "XDG_CONFIG_HOME" , Directory.CreateDirectory( Path.Combine( Root , "roaming" ) ).FullName );
        Environment.SetEnvironmentVariable( "TMPDIR" , Directory.CreateDirectory( Path.Combine( Root , "temp" ) ).FullName + "/" );
    }

    public string Root { get; }

    /// <summary>
    /// Creates a file (and its folders) below the root, last accessed the given time ago.
    /// </summary>
    public string CreateFile( string relativePath , TimeSpan accessedAgo )
    {
        string fileName = Path.Combine( Root , relativePath );
        Directory.CreateDirectory( Path.GetDirectoryName( fileName )! );
        File.WriteAllText( fileName , "x" );
        File.SetLastAccessTime( fileName , DateTime.Now - accessedAgo );
        return fileName;
    }

    public void Dispose()
    {
        foreach( (string name , string? value) in _saved )
            Environment.SetEnvironmentVariable( name , value );

        Directory.Delete( Root , recursive: true );
    }
}
