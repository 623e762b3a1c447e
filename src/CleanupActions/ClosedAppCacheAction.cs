using System.Diagnostics;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// Base of the cache actions of applications that must be closed before their cache is cleaned.
/// </summary>
public abstract class ClosedAppCacheAction : FileMaskCleanupAction
{
    protected abstract string ApplicationName { get; }

    /// <summary>
    /// The names of the application's processes, without ".exe".
    /// </summary>
    protected abstract IReadOnlyList<string> ProcessNames { get; }

    protected static string LocalAppData
        => Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData );

    protected static string RoamingAppData
        => Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData );

    /// <summary>
    /// Cache masks of an Electron application directory.
    /// </summary>
    protected static string[] ElectronCacheMasks( string appDirectory )
        =>
        [
            Path.Combine( appDirectory , "Cache" , "Cache_Data" , "*" ),
            Path.Combine( appDirectory , "Code Cache" , "*" ),
            Path.Combine( appDirectory , "GPUCache" , "*" ),
        ];

    /// <summary>
    /// Refuses while the application runs, since it holds its cache files open.
    /// </summary>
    protected override void ExecuteCleanup()
    {
        if( ProcessNames.Any( IsRunning ) )
            throw new InvalidOperationException( $"{ApplicationName} is running. Close {ApplicationName} and try again." );

        base.ExecuteCleanup();
    }

    private static bool IsRunning( string processName )
    {
        Process[] processes = Process.GetProcessesByName( processName );
        foreach( Process process in processes )
            process.Dispose();

        return processes.Length > 0;
    }
}
