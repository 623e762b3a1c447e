using SystemCleanup.CleanupActions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SystemCleanup;

public partial class PreviewSystemCleanupWindow : Window
{
    private readonly CleanupActionBase _cleanupItem;

    /// <summary>
    /// The fileProtection value is written onto the action itself, so it still applies after this
    /// window closes and also governs the later Cleanup call.
    /// </summary>
    public PreviewSystemCleanupWindow(CleanupActionBase cleanupItem, string fileProtection, bool canExecute = true)
    {
        InitializeComponent();

        _cleanupItem = cleanupItem;
        cleanupItem.FileProtection = fileProtection;

        Title = cleanupItem.Caption;
        Text1Label.Text = cleanupItem.FirstInfoLine;
        Text2Label.Text = cleanupItem.SecondInfoLine;

        // Only a file mask action that reports Yes gets a list; Unknown and No fall through to the
        // message.
        if (cleanupItem is FileMaskCleanupAction fileMaskCleanupItem && fileMaskCleanupItem.CleanupNeeded == CleanupNeeded.Yes)
        {
            FileListBox.ItemsSource = fileMaskCleanupItem.FileList;
        }
        else if (cleanupItem is FileMaskCleanupAction)
        {
            // A file mask action without files to clean: show a message instead of an empty area.
            ShowNoFiles("No files found.");
        }
        else
        {
            // No file list to show: not a file mask action.
            ShowInfoWithoutFileList();
        }

        // Nothing found to clean, or the action may not run here: button disabled.
        CleanupButton.IsEnabled = canExecute && cleanupItem.CleanupNeeded != CleanupNeeded.No;

        // When the action may not run, a tooltip explains why, picked by IsApplicable: applicable
        // means missing rights, otherwise the action is only listed.
        if (!canExecute)
        {
            CleanupButton.ToolTip = cleanupItem.IsApplicable
                ? SystemCleanupWindow.AdministratorRequiredText
                : SystemCleanupWindow.NotApplicableText;
            // A disabled WPF control shows no tooltip unless this is set.
            ToolTipService.SetShowOnDisabled(CleanupButton, true);
        }
    }

    private void CleanupButton_Click(object sender, RoutedEventArgs e)
    {
        Text1Label.Text = "Cleanup in process...";
        string? errorMessage = null;

        // Any exception from the cleanup is shown in the window instead of escaping the click
        // handler.
        try
        {
            _cleanupItem.Cleanup();
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
        }

        // The list is cleared and the button disabled whether the cleanup succeeded or failed, so
        // one window never runs the cleanup twice.
        FileListBox.ItemsSource = null;
        ShowNoFiles(string.Empty);
        CleanupButton.IsEnabled = false;

        Text1Label.Text = errorMessage == null ? "Cleanup complete." : "Cleanup failed.";
        Text2Label.Text = errorMessage ?? string.Empty;
    }

    /// <summary>Hides the file list and lets the info stack fill the whole window.</summary>
    private void ShowInfoWithoutFileList()
    {
        FileListArea.Visibility = Visibility.Collapsed;
        // Moving the info stack to row 0 across both columns lets it take the space the collapsed
        // list area leaves.
        Grid.SetRow(InfoPanel, 0);
        Grid.SetColumnSpan(InfoPanel, 2);
        InfoPanel.Margin = new Thickness(0, 0, 0, 12);
    }

    /// <summary>Shows a message in the file list area, or hides the message (empty text).</summary>
    private void ShowNoFiles(string text)
    {
        NoFilesText.Text = text;
        NoFilesText.Visibility = text.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void Window_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            Close();
        }
    }
}
