/*
 * Settings dialog for cleanup options. The constructor fills the update frequency combo box from a
 * static table, selects Weekly, binds the exclude list and hides the Disk Cleanup group when that
 * tool is unavailable. The public properties turn radio buttons and the combo box into the shared
 * string constants and the enum, in both directions, so a caller can set them before showing the
 * dialog and read them back afterwards. OK and Cancel set DialogResult, which tells the caller
 * whether to apply the values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Ixsavik.Shared;
using Microsoft.Win32;

namespace SystemCleanup;

public partial class SetupSystemCleanupWindow : Window
{
    /// <summary>
    /// Table order is the combo box item order, so an index into this array is also a valid
    /// SelectedIndex. The UpdateCheckFrequency setter relies on this.
    /// </summary>
    private static readonly (UpdateCheckFrequency Frequency, string Label)[] UpdateCheckFrequencies =
    [
        (UpdateCheckFrequency.Daily, "Daily"),
        (UpdateCheckFrequency.Weekly, "Weekly"),
        (UpdateCheckFrequency.Monthly, "Monthly"),
        (UpdateCheckFrequency.Never, "Never"),
    ];
    public ObservableCollection<string> ExcludeDirectories { get; } = [];

    public SetupSystemCleanupWindow()
    {
        InitializeComponent();

        foreach ((UpdateCheckFrequency frequency, string label) in UpdateCheckFrequencies)
        {
            UpdateCheckFrequencyComboBox.Items.Add(new ComboBoxItem { Content = label, Tag = frequency });
        }

        // Must follow the loop above. The setter looks Weekly up in the table and selects index 1,
        // which only exists once the items are added.
        UpdateCheckFrequency = UpdateCheckFrequency.Weekly;
        ExcludeDirectoriesListBox.ItemsSource = ExcludeDirectories;
        WindowsDiskCleanupGroupBox.Visibility = FileSystemUtilities.IsWindowsDiskCleanupAvailable()
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    private void SetupWindowsDiskCleanupButton_Click(object sender, RoutedEventArgs e)
    {
        FileSystemUtilities.SetupWindowsDiskCleanup();
    }

    /// <summary>
    /// Index at which <paramref name="item"/> belongs in the alphabetically sorted list
    /// (current culture, ignoring case).
    /// </summary>
    internal static int GetSortedInsertIndex(IReadOnlyList<string> items, string item)
    {
        int index = 0;
        // Stops at the first entry that sorts after item. Because of <=, an equal entry does not
        // stop the scan. For example, with ["a", "C"]: "b" gives 1, and "c" passes "C" (equal
        // ignoring case) and gives 2.
        while (index < items.Count && StringComparer.CurrentCultureIgnoreCase.Compare(items[index], item) <= 0)
        {
            index++;
        }

        return index;
    }

    /// <summary>Adds a directory, keeping the exclude list sorted.</summary>
    public void AddExcludeDirectory(string directory)
    {
        // The list stays sorted only if every entry arrives through this method. Duplicates are
        // inserted next to their equal entry.
        ExcludeDirectories.Insert(GetSortedInsertIndex(ExcludeDirectories, directory), directory);
    }

    private void AddExcludeDirectoryButton_Click(object sender, RoutedEventArgs e)
    {
        OpenFolderDialog dialog = new()
        {
            Title = "Select directory to exclude"
        };

        if (dialog.ShowDialog(this) == true)
        {
            AddExcludeDirectory(dialog.FolderName);
        }
    }

    private void RemoveExcludeDirectoryButton_Click(object sender, RoutedEventArgs e)
    {
        // SelectedIndex is -1 when nothing is selected. The list box shows this collection
        // directly, so its index matches the collection index.
        if (ExcludeDirectoriesListBox.SelectedIndex >= 0)
        {
            ExcludeDirectories.RemoveAt(ExcludeDirectoriesListBox.SelectedIndex);
        }
    }

    public string FileAge
    {
        get
        {
            // Checked in order. If none of the first three buttons is checked, the result is
            // Smart, even when no button is checked at all.
            if (FileAgeNoneRadioButton.IsChecked == true)
            {
                return SystemCleanupConstants.FileProtectionNone;
            }
            else if (FileAgeUptimeRadioButton.IsChecked == true)
            {
                return SystemCleanupConstants.FileProtectionUptime;
            }
            else if (FileAgeWeekRadioButton.IsChecked == true)
            {
                return SystemCleanupConstants.FileProtectionWeek;
            }
            else
            {
                return SystemCleanupConstants.FileProtectionSmart;
            }
        }
        set
        {
            // An unrecognized value leaves every button unchecked, and the getter then reports
            // Smart.
            FileAgeNoneRadioButton.IsChecked = value == SystemCleanupConstants.FileProtectionNone;
            FileAgeUptimeRadioButton.IsChecked = value == SystemCleanupConstants.FileProtectionUptime;
            FileAgeWeekRadioButton.IsChecked = value == SystemCleanupConstants.FileProtectionWeek;
            FileAgeSmartRadioButton.IsChecked = value == SystemCleanupConstants.FileProtectionSmart;
        }
    }

    public string ScanMode
    {
        // Anything other than the All button being checked counts as Local. This includes the case
        // where an unknown value was set and both buttons are unchecked.
        get => ScanModeAllRadioButton.IsChecked == true ? SystemCleanupConstants.ScanDrivesAll : SystemCleanupConstants.ScanDrivesLocal;
        set
        {
            ScanModeLocalRadioButton.IsChecked = value == SystemCleanupConstants.ScanDrivesLocal;
            ScanModeAllRadioButton.IsChecked = value == SystemCleanupConstants.ScanDrivesAll;
        }
    }

    public UpdateCheckFrequency UpdateCheckFrequency
    {
        // Falls back to Weekly when nothing is selected or the Tag is not a frequency.
        get => UpdateCheckFrequencyComboBox.SelectedItem is ComboBoxItem item && item.Tag is UpdateCheckFrequency frequency
            ? frequency
            : UpdateCheckFrequency.Weekly;
        set
        {
            // FindIndex returns -1 for a value not in the table. Math.Max turns that into 0, which
            // selects Daily.
            UpdateCheckFrequencyComboBox.SelectedIndex = Math.Max(0,
                Array.FindIndex(UpdateCheckFrequencies, choice => choice.Frequency == value));
        }
    }

    /// <summary>
    /// Passed unchanged to UpdateCheck.CheckNowAsync and may be null.
    /// </summary>
    public Action<DateTime>? SaveLastUpdateCheck { get; set; }

    private async void CheckNowButton_Click(object sender, RoutedEventArgs e)
    {
        // A check in progress is never interrupted: the button is disabled until it is done.
        CheckNowButton.IsEnabled = false;
        await UpdateCheck.CheckNowAsync(this, "System Cleanup", SystemCleanupWindow.CurrentVersion, SaveLastUpdateCheck);
        CheckNowButton.IsEnabled = true;
    }

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
