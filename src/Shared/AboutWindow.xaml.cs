using System.Windows;

namespace Ixsavik.Shared;

/// <summary>
/// Shows the product name, the version and the copyright.
/// </summary>
public partial class AboutWindow : Window
{
    public AboutWindow( string productName , string version , int firstYear )
    {
        InitializeComponent();

        Title = "About " + productName;
        ProductNameText.Text = productName;
        VersionText.Text = "Version " + version;
        CopyrightText.Text = $"Copyright © {firstYear}-{DateTime.Now.Year}";
    }

    private void OkButton_Click( object sender , RoutedEventArgs e )
    {
        Close();
    }
}
