using System.Windows;

namespace SystemCleanup
{
    /// <summary>
    /// Legend explaining the Files and Registry cleanup row indicators.
    /// </summary>
    public partial class LegendWindow : Window
    {
        public LegendWindow()
        {
            InitializeComponent();
            // The images are filled in from code after InitializeComponent, because the named
            // elements exist only once it has run.
            NoFilesImage.Source = ActionIcons.Files(CleanupActions.CleanupNeeded.No);
            FilesImage.Source = ActionIcons.Files(CleanupActions.CleanupNeeded.Yes);
            RegistryImage.Source = ActionIcons.Registry;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
