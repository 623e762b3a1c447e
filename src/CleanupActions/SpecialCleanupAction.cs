using System.Diagnostics;
using System.Windows.Media;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// An abstract base class for the special cleanup actions.
/// <para>
/// Special cleanup actions do not participate in the generic file-mask based scanning and execution machinery.
/// They need a specific cleanup procedure, or they are available only in some environment conditions.
/// </para>
/// </summary>
public abstract class SpecialCleanupAction : CleanupActionBase
{
    protected SpecialCleanupAction()
    {
        // A virtual call from the constructor: derived field initializers such as
        // CurrentUserMruLists have run, but derived constructor bodies have not.
        Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine );
        Caption = caption;
        ProcessingTextValue = processingText;
        FirstInfoLine = firstInfoLine;
        SecondInfoLine = secondInfoLine;
    }

    protected abstract void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine );

    /// <summary>
    /// Volatile because the status may be written by a worker thread and read by the interface.
    /// </summary>
    private volatile CleanupNeeded _cleanupNeeded = CleanupNeeded.Unknown;

    public override CleanupNeeded CleanupNeeded
        => _cleanupNeeded;

    /// <summary>
    /// Determines whether cleanup is needed. Implemented only by the actions which have a way to determine the presence of
    /// users' data, the other ones always return <see cref="CleanupNeeded.Unknown"/>.
    /// </summary>
    public void DetermineCleanupNeeded()
    {
        try
        {
            _cleanupNeeded = CheckCleanupNeeded();
        }
        catch( Exception ) //< Here we simply return the status and move on.
        {
            _cleanupNeeded = CleanupNeeded.Unknown;
        }
    }

    protected virtual CleanupNeeded CheckCleanupNeeded()
        => CleanupNeeded.Unknown;

    protected static CleanupNeeded ToCleanupNeeded( bool somethingToCleanup )
        => somethingToCleanup
            ? CleanupNeeded.Yes
            : CleanupNeeded.No;

    public sealed override ImageSource Icon
        => ActionIcons.WithStatus( BaseIcon , CleanupNeeded );

    protected abstract ImageSource BaseIcon { get; }

    /// <summary>
    /// Does nothing by default, as special actions work outside the generic mask based scanning.
    /// </summary>
    protected override void ExecuteCleanup()
    {
    }

    /// <summary>
    /// Re-checks whether cleanup is needed.
    /// </summary>
    protected override void OnCleanupDone()
        => DetermineCleanupNeeded();

    /// <summary>
    /// Runs a program to completion, reporting the status while waiting, and fails if the program is not found or its exit
    /// code is not zero.
    /// </summary>
    protected void RunAndWait( string fileName , string arguments , string status )
    {
        // Checked before starting so that a missing program is reported with its path.
        if( !File.Exists( fileName ) )
            throw new FileNotFoundException( $"Program not found: {fileName}" , fileName );

        // Without a shell or window the process starts directly, and its exit code can be read.
        ProcessStartInfo psi = new( fileName , arguments ) { UseShellExecute = false , CreateNoWindow = true };
        using Process process = Process.Start( psi ) ?? throw new InvalidOperationException( $"Could not start {fileName}." );

        DateTime start = DateTime.Now;
        // Polling every 250 ms keeps the status updated with whole elapsed minutes, for example
        // "(2 min)" after 150 seconds.
        while( !process.WaitForExit( 250 ) )
            RaiseUpdateStatus( $"{status}  ({( int )( DateTime.Now - start ).TotalMinutes} min)" );

        // Any nonzero exit code counts as failure.
        if( process.ExitCode != 0 )
            throw new InvalidOperationException( $"{Path.GetFileName( fileName )} ended with exit code {process.ExitCode}." );
    }
}
