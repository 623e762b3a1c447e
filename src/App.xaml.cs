using System.Windows;

namespace SystemCleanup;

/// <summary>
/// The start: reads the command line, takes the single-instance claim and shows the main window.
/// </summary>
public partial class App : Application
{
    private const string SingleInstanceName = "SystemCleanup.SingleInstance";

    private Mutex? _singleInstance;

    private void Application_Startup( object sender , StartupEventArgs e )
    {
        // A second instance ends at once.
        if( !TakeSingleInstance() )
        {
            Shutdown();
            return;
        }

        bool automaticMode = e.Args.Contains( "/Automatic" , StringComparer.OrdinalIgnoreCase );
        bool showAllActions = e.Args.Contains( "/ShowAllCleanupActions" , StringComparer.OrdinalIgnoreCase );
        new SystemCleanupWindow( automaticMode , showAllActions ).Show();
    }

    /// <summary>
    /// Gives the single-instance claim up, so a new instance can take it.
    /// </summary>
    public void ReleaseSingleInstance()
    {
        _singleInstance?.ReleaseMutex();
        _singleInstance?.Dispose();
        _singleInstance = null;
    }

    public void ReacquireSingleInstance()
        => TakeSingleInstance();

    private bool TakeSingleInstance()
    {
        _singleInstance = new Mutex( true , SingleInstanceName , out bool createdNew );
        if( !createdNew )
        {
            _singleInstance.Dispose();
            _singleInstance = null;
        }

        return createdNew;
    }
}
