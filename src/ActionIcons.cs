using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SystemCleanup.CleanupActions;

namespace SystemCleanup;

/// <summary>
/// The icons of the cleanup actions, loaded from the PNG resources in Icons.
/// </summary>
public static class ActionIcons
{
    /// <summary>
    /// Edge length of every composed icon; WithStatus places the overlay at Size / 2, so 16 gives
    /// an 8 by 8 overlay at (8, 8).
    /// </summary>
    private const int Size = 16;

    /// <summary>
    /// Every icon is loaded once, when the class is first used, and then frozen so that one
    /// instance can be shared.
    /// </summary>
    private static readonly ImageSource FilesYes = Load( "FilesYes" );
    private static readonly ImageSource FilesNo = Load( "FilesNo" );
    private static readonly ImageSource StatusYes = Load( "StatusYes" );
    private static readonly ImageSource StatusNo = Load( "StatusNo" );
    private static readonly ImageSource RecycleBinFull = Load( "RecycleBinFull" );
    private static readonly ImageSource RecycleBinEmpty = Load( "RecycleBinEmpty" );

    public static ImageSource? Registry { get; } = Load( "Registry" );
    public static ImageSource? Outlook { get; } = Load( "Outlook" );
    public static ImageSource? DiskCleanup { get; } = Load( "DiskCleanup" );
    public static ImageSource? ComponentStore { get; } = Load( "ComponentStore" );
    public static ImageSource? Shield { get; } = Load( "Shield" );
    public static ImageSource? InternetExplorer { get; } = Load( "InternetExplorer" );
    public static ImageSource? EventLog { get; } = Load( "EventLog" );
    public static ImageSource? RestorePoints { get; } = Load( "RestorePoints" );

    /// <summary>
    /// The icon of the file-mask actions: files found or none.
    /// </summary>
    public static ImageSource Files( CleanupNeeded cleanupNeeded )
        => cleanupNeeded == CleanupNeeded.Yes
            ? FilesYes
            : FilesNo;

    public static ImageSource RecycleBin( bool full )
        => full
            ? RecycleBinFull
            : RecycleBinEmpty;

    /// <summary>
    /// The base icon with a status overlay in its lower right quarter; Unknown shows the base icon alone.
    /// </summary>
    public static ImageSource WithStatus( ImageSource baseIcon , CleanupNeeded cleanupNeeded )
    {
        // Unknown adds no overlay, so the base icon is returned as it is.
        if( cleanupNeeded == CleanupNeeded.Unknown )
            return baseIcon;

        DrawingGroup drawing = new();
        drawing.Children.Add( new ImageDrawing( baseIcon , new Rect( 0 , 0 , Size , Size ) ) );
        // Children are drawn in the order they are added, so the status overlay is drawn on top of
        // the base icon.
        drawing.Children.Add( new ImageDrawing( cleanupNeeded == CleanupNeeded.Yes ? StatusYes : StatusNo , new Rect( Size / 2 , Size / 2 , Size / 2 , Size / 2 ) ) );
        DrawingImage image = new( drawing );
        // A frozen image is read-only and can be used from any thread.
        image.Freeze();
        return image;
    }

    private static ImageSource Load( string name )
    {
        // The pack URI points to a resource in the application assembly, so each name must match a
        // PNG in Icons.
        BitmapImage image = new( new Uri( $"pack://application:,,,/Icons/{name}.png" ) );
        image.Freeze();
        return image;
    }
}
