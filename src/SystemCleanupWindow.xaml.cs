using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Ixsavik.Shared;
using SystemCleanup.CleanupActions;

namespace SystemCleanup;

public partial class SystemCleanupWindow : Window
{
    public const string CurrentVersion = "2026-10-15";

    private readonly bool _automaticMode;
    private readonly bool _showAllActions;

    // The height is fixed (not content driven) so all rows stay aligned and the whole
    // group panel scrolls instead of resizing.
    private const int ActionRowHeight = 22;

    private readonly CleanupActionList _cleanupList = new();
    private readonly DirectoryScanner _dirReader = new();
    private readonly List<(CleanupActionBase Action, CheckBox Check, Image Icon, Border Row)> _actionRows = new();
    private readonly bool _isAdministrator = SystemUtilities.IsAdmin();

    // Temp directories seen during the scan; they are removed after the cleanup when empty.
    private readonly List<string> _tempDirectories = new();

    private int _driveRootsIndex;
    private int _readDirIndex;
    private bool _cancelReading;
    private bool _readingDiscInfo;
    private bool _refreshActionRows;
    private bool _suppressStatusUpdates; // while the preview dialog is open
    private bool _restartReadingAfterStop; // apply new exclusion directories/settings
    private bool _isClosing;
    private List<string> _driveRoots = new();

    private SystemCleanupSettings _settings = new();

    public const string AdministratorRequiredText =
        "This action requires administrator rights. Run System Cleanup as administrator to use it.";

    public const string NotApplicableText =
        "This action does not apply to this computer. It is only shown because of " +
        "/ShowAllCleanupActions and will never run.";

    public SystemCleanupWindow(bool automaticMode, bool showAllActions = false)
    {
        InitializeComponent();

        _automaticMode = automaticMode;
        _showAllActions = showAllActions;

        _dirReader.Recursive = true;
        _dirReader.FileMask = "*.*";
        _dirReader.FileFound += HandleFileFound;
        _dirReader.DirectoryFound += HandleDirectoryFound;
        _dirReader.Ready += HandleReady;

        _cleanupList.UpdateStatus += HandleUpdateStatus;

        if (_isAdministrator)
        {
            // An elevated process has no use for the restart item.
            RestartAsAdministratorMenuItem.Visibility = RestartAsAdministratorSeparator.Visibility = Visibility.Collapsed;
        }
        else if (ActionIcons.Shield is { } shield)
        {
            RestartAsAdministratorMenuItem.Icon = new Image
            {
                Source = shield, Width = 16, Height = 16
            };
        }

        Loaded += SystemCleanupWindow_Loaded;
        Closing += SystemCleanupWindow_Closing;
    }

    private void SystemCleanupWindow_Loaded(object sender, RoutedEventArgs e)
    {
        SetupCleanupActions();

        // The rows already hold the catalog defaults at this point. A stored choice overrides the
        // default, and the default remains for actions that have no stored entry.
        _settings = SystemCleanupSettings.Load();
        // Old captions are renamed first so stored choices still match actions whose caption has
        // changed.
        _settings.RenameCleanupItems(CleanupActionCatalog.RenamedCaptions);
        foreach (var row in _actionRows)
        {
            row.Check.IsChecked = _settings.GetCleanupItemEnabled(
                row.Action.Caption, row.Check.IsChecked == true);
        }

        // The exclusions must be applied before StartReading below, because the scanner reads them
        // when it starts.
        ApplyExcludeDirectories();
        _settings.ApplyDefaults();

        if (_automaticMode)
        {
            IsEnabled = false;
            Title += " (Automatic mode)";
        }
        else
        {
            // In automatic mode no update check is made, because the window is disabled and closes
            // after the cleanup.
            _ = UpdateCheck.CheckAtStartupAsync(this, "System Cleanup", CurrentVersion,
                _settings.LastUpdateCheck, SaveLastUpdateCheck, _settings.UpdateCheckFrequency);
        }

        StartReading();
    }

    private void SystemCleanupWindow_Closing(object? sender, CancelEventArgs e)
    {
        // This is set before StopReading so the Ready, file and directory events raised while
        // stopping are ignored and no new scan starts.
        _isClosing = true;
        StopReading();
        SaveSettings();
    }

    private void SaveSettings()
    {
        _settings.UpdateCleanupItems(_actionRows.Select(row => (row.Action.Caption, row.Check.IsChecked == true)));
        _settings.Save();
    }

    private void SaveLastUpdateCheck(DateTime date)
    {
        _settings.LastUpdateCheck = date;
        // The date is saved at once so it is kept even if the settings are not saved normally on
        // exit.
        _settings.Save();  // stored regardless of the regular save on exit
    }

    private void RestartAsAdministrator_Click(object sender, RoutedEventArgs e)
    {
        var executable = Environment.ProcessPath;
        if (executable is null)
        {
            return;
        }

        SaveSettings();

        var app = (App)Application.Current;
        // The single-instance claim is released before the elevated process starts so the new
        // instance can take it. If the start fails, it is taken back.
        app.ReleaseSingleInstance();
        try
        {
            var startInfo = new ProcessStartInfo(executable) { UseShellExecute = true, Verb = "runas" };
            if (_showAllActions)
            {
                startInfo.ArgumentList.Add("/ShowAllCleanupActions");
            }
            Process.Start(startInfo);
        }
        catch (Win32Exception)
        {
            // The window stays open and keeps running when the elevated start is refused.
            app.ReacquireSingleInstance();  // user cancelled the UAC prompt
            return;
        }

        Close();
    }

    private void HandleDirectoryFound(object? sender, string directory)
    {
        if (_isClosing)
        {
            return;
        }

        // A file match only sets a flag. The icons are refreshed at most once per directory
        // instead of once per file.
        if (_refreshActionRows)
        {
            RefreshActionRowAppearance();
            _refreshActionRows = false;
        }

        _readDirIndex++;
        ScanProgressBar.Value = Math.Min(_readDirIndex, ScanProgressBar.Maximum);
        // The percentage is relative to the previous full scan. For example, 500 directories read
        // with a stored count of 2000 show 25%. It is capped at 100 because the disk may have more
        // directories now. A maximum of 0 shows no percentage.
        var scanPercent = ScanProgressBar.Maximum > 0
            ? (int)Math.Min(_readDirIndex * 100.0 / ScanProgressBar.Maximum, 100)
            : 0;
        Status1Label.Text = "Reading disk information..." + (scanPercent > 0 ? $"  ({scanPercent}%)" : string.Empty);

        var dir = directory.TrimEnd(Path.DirectorySeparatorChar);
        Status2Label.Text = dir;

        // Only directories under the Windows or temp directory that pass this rule are collected
        // for removal after the cleanup.
        if (CleanupRules.IsTemporaryDirectory(dir, FileSystemUtilities.GetWindowsDirectory(), FileSystemUtilities.GetTempDirectory()))
        {
            _tempDirectories.Add(dir);
        }
    }

    private void HandleFileFound(object? sender, string fileName)
    {
        if (_isClosing)
        {
            return;
        }

        if (_cleanupList.CheckFile(fileName, _settings.Options.FileProtection))
        {
            _refreshActionRows = true;
        }
    }

    private void HandleReady(object? sender)
    {
        if (_isClosing)
        {
            return;
        }

        // A Setup change during a scan stops it first. The scan restarts here, after the old one
        // has finished, because StartReading returns early while _readingDiscInfo is still set.
        if (_restartReadingAfterStop)
        {
            _restartReadingAfterStop = false;
            _readingDiscInfo = false;
            StartReading();
            return;
        }

        // HandleReady is called once per drive. Drives are scanned one after another, and only
        // after the last one does the code below run.
        if (_driveRootsIndex < _driveRoots.Count - 1)
        {
            _driveRootsIndex++;
            ScanNextDrive();
            return;
        }

        _readingDiscInfo = false;
        SetControlsEnabled(enabled: true);

        Status1Label.Text = "Current free space " + FileSystemUtilities.FormatDiscSpace(GetTotalFreeSpace()) + ".";
        Status2Label.Text = "Press \"Cleanup\" to execute selected cleanup actions. Click on a cleanup action for details.";

        // Only a completed scan stores its directory count. The next scan of the same drive mode
        // uses it as the progress bar maximum.
        if (!_cancelReading)
        {
            if (_settings.Options.ScanDrives == SystemCleanupConstants.ScanDrivesLocal)
            {
                // The count is kept per drive mode, because local and all drives give very
                // different directory totals.
                _settings.Options.ReadDirCountLocal = _readDirIndex.ToString();
            }
            else if (_settings.Options.ScanDrives == SystemCleanupConstants.ScanDrivesAll)
            {
                _settings.Options.ReadDirCountAll = _readDirIndex.ToString();
            }
        }

        if (!_automaticMode)
        {
            Activate();
            if (WindowState == WindowState.Minimized)
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }
        else
        {
            StartCleanup();
        }
    }

    private void SetupCleanupActions()
    {
        foreach (var (definition, applicable) in CleanupActionCatalog.Select(_showAllActions))
        {
            var action = definition.Create();
            action.IsApplicable = applicable;
            _cleanupList.AddCleanupAction(action, definition.DefaultEnabled);

            var (checkBox, icon, row) = CreateActionRow(action);
            checkBox.IsChecked = definition.DefaultEnabled;
            _actionRows.Add((action, checkBox, icon, row));
        }

        // Build the responsibility sections from the current action list.
        foreach (var group in CleanupGroups.Create(_actionRows.Select(row => row.Action)))
        {
            // This is the number of rows per column, with the actions split over two columns
            // filled top to bottom. For example, 5 actions give 3 rows: indices 0–2 go to column 0
            // and 3–4 to column 1.
            var rowsPerColumn = (int)Math.Ceiling(group.Actions.Count / 2.0);
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            for (var row = 0; row < rowsPerColumn; row++)
            {
                // Exact row height keeps the scroll content and the MaxHeight clamp consistent.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(ActionRowHeight) });
            }

            for (var index = 0; index < group.Actions.Count; index++)
            {
                // Each action was added to _actionRows exactly once in the loop above, so Single
                // finds its row. A duplicate or missing action would throw here.
                var (_, _, _, rowBorder) = _actionRows.Single(row => row.Action == group.Actions[index]);
                Grid.SetColumn(rowBorder, index / rowsPerColumn);
                Grid.SetRow(rowBorder, index % rowsPerColumn);
                grid.Children.Add(rowBorder);
            }

            CleanupGroupsPanel.Children.Add(new GroupBox
            {
                Header = group.Title,
                Content = grid,
                Background = Brushes.Transparent,
                Padding = new Thickness(2, 4, 2, 2),
                Margin = new Thickness(0, 0, 0, 8),
                ContextMenu = CreateGroupContextMenu(group)
            });
        }

        // The height is capped at the work area minus room for the menu and status, with at least
        // 300. This keeps SizeToContent from making the window taller than the screen.
        CleanupActionsScrollViewer.MaxHeight = Math.Max(300, SystemParameters.WorkArea.Height - 160);

        // Add the scroll bar width when the scroll bar appears, so the scroll bar does not
        // cover the right edge of the content.
        CleanupActionsScrollViewer.Loaded += (_, _) =>
        {
            if (CleanupActionsScrollViewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                Width += SystemParameters.VerticalScrollBarWidth;
            }
        };

        // Let the window size itself to its content once; afterwards the size is manual
        // and the height clamp is lifted.
        ContentRendered += (_, _) =>
        {
            // After the first render the window keeps its size, and the cap is removed so resizing
            // the window resizes the list.
            SizeToContent = SizeToContent.Manual;
            CleanupActionsScrollViewer.ClearValue(MaxHeightProperty);
        };
    }

    private (CheckBox CheckBox, Image Icon, Border Row) CreateActionRow(CleanupActionBase action)
    {
        var checkBox = new CheckBox { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0, 4, 0) };

        // The icon is next to and right of the checkbox and left of the text.
        var icon = new Image
        {
            Width = 16,
            Height = 16,
            Margin = new Thickness(0, 0, 6, 0),
            VerticalAlignment = VerticalAlignment.Center
        };
        RenderOptions.SetBitmapScalingMode(icon, BitmapScalingMode.HighQuality);

        // Clicking on the title opens the info window.
        var label = new TextBlock
        {
            Text = action.Caption,
            VerticalAlignment = VerticalAlignment.Center,
            Cursor = Cursors.Hand,
            TextTrimming = TextTrimming.CharacterEllipsis
        };
        label.MouseLeftButtonUp += (_, _) => ShowCleanupActionInfo(action);

        var content = new DockPanel();
        DockPanel.SetDock(checkBox, Dock.Left);
        content.Children.Add(checkBox);
        DockPanel.SetDock(icon, Dock.Left);
        content.Children.Add(icon);

        var text = new DockPanel { HorizontalAlignment = HorizontalAlignment.Left };
        // A row that cannot execute is shown greyed out and can never be checked. The cleanup also
        // disables it through the same rule.
        var isBlocked = !CleanupRules.CanExecute(action, _isAdministrator);
        var blockedText = action.IsApplicable ? AdministratorRequiredText : NotApplicableText;
        if (isBlocked)
        {
            checkBox.IsEnabled = false;
            label.Foreground = SystemColors.GrayTextBrush;

            // A shield means the execute requirement is administrator rights; inapplicable
            // actions (/ShowAllCleanupActions only) just show an explanation in the tooltip.
            if (action.IsApplicable && ActionIcons.Shield is { } shield)
            {
                var shieldIcon = new Image
                {
                    Source = shield,
                    Width = 16,
                    Height = 16,
                    Margin = new Thickness(4, 0, 2, 0),
                    VerticalAlignment = VerticalAlignment.Center
                };
                DockPanel.SetDock(shieldIcon, Dock.Right);
                text.Children.Add(shieldIcon);
            }
        }
        text.Children.Add(label);
        content.Children.Add(text);

        // Compact row height; info as tooltip.
        var row = new Border { Height = 20, Margin = new Thickness(1), Child = content, ToolTip = string.Empty };
        row.ToolTipOpening += (_, _) =>
        {
            // The action reads its info lines with the current file protection setting, so the
            // setting is applied before building the tooltip.
            action.FileProtection = _settings.Options.FileProtection;
            var info = (action.FirstInfoLine + "\n" + action.SecondInfoLine).Trim();
            row.ToolTip = isBlocked ? blockedText + "\n\n" + info : info;
        };

        return (checkBox, icon, row);
    }

    private void SetControlsEnabled(bool enabled)
    {
        ScanProgressBar.Visibility = _readingDiscInfo ? Visibility.Visible : Visibility.Collapsed;
        CleanupButton.Visibility = enabled ? Visibility.Visible : Visibility.Collapsed;
        CleanupMenuItem.Visibility = enabled ? Visibility.Visible : Visibility.Collapsed;
        RereadMenuItem.Visibility = enabled ? Visibility.Visible : Visibility.Collapsed;
        StopReadingMenuItem.Visibility = enabled ? Visibility.Collapsed : Visibility.Visible;

        RefreshActionRowAppearance();
    }

    private void RefreshActionRowAppearance()
    {
        foreach (var row in _actionRows)
        {
            var action = row.Action;

            // the icon reflects the current action state
            row.Icon.Source = action.Icon;
            action.FileProtection = _settings.Options.FileProtection;
        }
    }

    private void ShowCleanupActionInfo(CleanupActionBase action)
    {
        // The details window is not opened during a scan, because the results are still
        // incomplete.
        if (_readingDiscInfo)
        {
            return;
        }

        // Status updates from the list are dropped while the preview is open, so they do not
        // overwrite the status rows behind the dialog.
        _suppressStatusUpdates = true;
        try
        {
            var dialog = new PreviewSystemCleanupWindow(
                action, _settings.Options.FileProtection, CleanupRules.CanExecute(action, _isAdministrator)) { Owner = this };
            dialog.ShowDialog();
        }
        finally
        {
            _suppressStatusUpdates = false;
        }

        // The preview can change the state of the action, so the icons are refreshed after it
        // closes.
        RefreshActionRowAppearance();
    }

    private void StartCleanupAction_Execute(object sender, RoutedEventArgs e)
    {
        StartCleanup();
    }

    private void StartCleanup()
    {
        SetControlsEnabled(enabled: false);

        Cursor = Cursors.Wait;
        IsEnabled = false;
        try
        {
            var totalFreeSpace = GetTotalFreeSpace();

            // No progress bar during cleanup, only the two status rows.
            Status1Label.Text = "Cleaning system...";

            for (var index = 0; index < _cleanupList.Count; index++)
            {
                // _cleanupList and _actionRows are filled in the same loop and order in
                // SetupCleanupActions, so the same index refers to the same action in both. A
                // checked row that cannot execute is still passed as disabled.
                _cleanupList.SetEnabled(index, _actionRows[index].Check.IsChecked == true
                                               && CleanupRules.CanExecute(_actionRows[index].Action, _isAdministrator));
            }

            _cleanupList.Cleanup();

            Status2Label.Text = "Deleting empty directories...";
            // Backwards, for possible directories in directories.
            for (var index = _tempDirectories.Count - 1; index >= 0; index--)
            {
                FileSystemUtilities.RemoveDirectoryIfEmpty(_tempDirectories[index]);
            }

            if (!_automaticMode)
            {
                Activate();

                var totalFreeSpaceNow = GetTotalFreeSpace();
                // This is the difference in total free space over all scanned drives. Other
                // activity on the disks during the cleanup is included in it.
                var gainedSpace = totalFreeSpaceNow - totalFreeSpace;
                Status1Label.Text = "Free space by cleanup: " + FileSystemUtilities.FormatDiscSpace(gainedSpace) + ".";
                Status2Label.Text = "Total free space: " + FileSystemUtilities.FormatDiscSpace(totalFreeSpaceNow) + ".";

                if (_cleanupList.Errors.Count > 0)
                {
                    MessageBox.Show(this,
                        "Not all cleanup actions succeeded:\n\n" +
                        string.Join("\n", _cleanupList.Errors.Select(e => e.Action.Caption + ": " + e.Message)),
                        Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
        finally
        {
            // Stay disabled in automatic mode — the window closes right after.
            IsEnabled = !_automaticMode;
            Cursor = null;
            SetControlsEnabled(enabled: true);
        }

        if (_automaticMode)
        {
            Close();
        }
    }

    private async Task DetermineSpecialActionsAsync()
    {
        await _cleanupList.DetermineCleanupNeededAsync();
        if (!_isClosing)
        {
            // The icons reflect the results of the background assessment.
            RefreshActionRowAppearance();
        }
    }

    private void StartReadingAction_Execute(object sender, RoutedEventArgs e)
    {
        StartReading();
    }

    private void StartReading()
    {
        // A second start is ignored while a scan is running or is still finishing.
        if (_dirReader.Active || _readingDiscInfo)
        {
            return;
        }

        _cancelReading = false;
        _readingDiscInfo = true;
        _refreshActionRows = true;

        SetControlsEnabled(enabled: false);

        _tempDirectories.Clear();
        _cleanupList.ResetFileMaskItems();
        // This is started without waiting. Its result only updates the icons later, and it is
        // skipped when the window is closing by then.
        _ = DetermineSpecialActionsAsync();  // slow part in the background, no UI block

        _readDirIndex = 0;
        // 0 means "no baseline" for the percentage.
        ScanProgressBar.Maximum = _settings.Options.ScanDrives switch
        {
            SystemCleanupConstants.ScanDrivesLocal => ParseIntOrZero(_settings.Options.ReadDirCountLocal),
            SystemCleanupConstants.ScanDrivesAll => ParseIntOrZero(_settings.Options.ReadDirCountAll),
            _ => 0
        };
        ScanProgressBar.Value = 0;

        _dirReader.DelayLastAccess = CleanupRules.GetDelayLastAccessSeconds(
            _settings.Options.FileProtection, SystemUtilities.UpTimeSeconds());

        _driveRootsIndex = 0;
        _driveRoots = FileSystemUtilities.FindDrives(_settings.Options.ScanDrives == SystemCleanupConstants.ScanDrivesAll);

        ScanNextDrive();
    }

    private void ScanNextDrive()
    {
        _dirReader.Directory = _driveRoots[_driveRootsIndex];
        _dirReader.Start();
    }

    private void StopReadingAction_Execute(object sender, RoutedEventArgs e)
    {
        StopReading();
    }

    /// <summary>
    /// Moving the index to the last drive makes the next HandleReady treat the scan as finished
    /// instead of starting the next drive.
    /// </summary>
    private void StopReading()
    {
        // _cancelReading keeps a partial scan from overwriting the stored directory count in
        // HandleReady.
        _cancelReading = true;
        if (_driveRoots.Count > 0)
        {
            _driveRootsIndex = _driveRoots.Count - 1;
        }
        _dirReader.Stop();
    }

    private void AboutAction_Execute(object sender, RoutedEventArgs e)
    {
        var remembered = EnterDialog("About...");
        try
        {
            AboutWindow aboutWindow = new("System Cleanup", CurrentVersion, 2004) { Owner = this };
            aboutWindow.ShowDialog();
        }
        finally
        {
            LeaveDialog(remembered);
        }
    }

    private void ExitAction_Execute(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void SelectAllItemsAction_Execute(object sender, RoutedEventArgs e)
    {
        SetChecked(_actionRows, _ => true);
    }

    private void DeselectAllItemsAction_Execute(object sender, RoutedEventArgs e)
    {
        SetChecked(_actionRows, _ => false);
    }

    private void DefaultSelectionAction_Execute(object sender, RoutedEventArgs e)
    {
        SetChecked(_actionRows, action => action.DefaultEnabled);
    }

    private static void SetChecked(IEnumerable<(CleanupActionBase Action, CheckBox Check, Image Icon, Border Row)> rows,
        Func<CleanupActionBase, bool> isChecked)
    {
        foreach (var row in rows)
        {
            row.Check.IsChecked = isChecked(row.Action);
        }
    }

    // right-click on a responsibility section: the section-related actions first, the global actions below
    private ContextMenu CreateGroupContextMenu(CleanupGroup group)
    {
        var rows = _actionRows.Where(row => group.Actions.Contains(row.Action)).ToList();

        MenuItem Item(string header, RoutedEventHandler click)
        {
            var item = new MenuItem { Header = header };
            item.Click += click;
            return item;
        }

        var menu = new ContextMenu();
        menu.Items.Add(Item("Select _all items in " + group.Title, (_, _) => SetChecked(rows, _ => true)));
        menu.Items.Add(Item("Deselect all _items in " + group.Title, (_, _) => SetChecked(rows, _ => false)));
        menu.Items.Add(Item("Defa_ult selection for " + group.Title, (_, _) => SetChecked(rows, a => a.DefaultEnabled)));
        menu.Items.Add(new Separator());
        menu.Items.Add(Item("_Select all items", SelectAllItemsAction_Execute));
        menu.Items.Add(Item("_Deselect all items", DeselectAllItemsAction_Execute));
        menu.Items.Add(Item("D_efault selection", DefaultSelectionAction_Execute));
        return menu;
    }

    private void ResetDefaultSelection_Click(object sender, RoutedEventArgs e)
    {
        if (MessageBox.Show(this,
                "Reset the selection of all cleanup actions to the defaults?\n\n" +
                "Your own choices are forgotten, also those of actions that are not shown now.",
                Title, MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
        {
            return;
        }

        // This clears the stored choices of all actions, including those not shown now, and then
        // checks the defaults of the visible rows.
        _settings.ResetCleanupItems();
        DefaultSelectionAction_Execute(sender, e);
    }

    private double GetTotalFreeSpace()
    {
        // The sum is a double so adding the free space of several large drives cannot overflow.
        double totalFreeSpace = 0;
        foreach (var root in _driveRoots)
        {
            try
            {
                totalFreeSpace += new DriveInfo(root).AvailableFreeSpace;
            }
            catch (Exception)
            {
                // drive not ready (e.g. empty removable drive) — its space is not free anyway
            }
        }
        return totalFreeSpace;
    }

    private void SetupAction_Execute(object sender, RoutedEventArgs e)
    {
        var remembered = EnterDialog("Setup...");
        var dialog = new SetupSystemCleanupWindow { Owner = this };
        foreach (var directory in _settings.ExcludeDirectories)
        {
            dialog.AddExcludeDirectory(directory.Name);
        }
        // The exclusion list is joined into one string so the values before and after the dialog
        // can be compared as a whole, including their order.
        var oldExcludeDirectories = string.Join("\n", dialog.ExcludeDirectories);
        dialog.FileAge = _settings.Options.FileProtection;
        dialog.ScanMode = _settings.Options.ScanDrives;
        dialog.UpdateCheckFrequency = _settings.UpdateCheckFrequency;
        dialog.SaveLastUpdateCheck = SaveLastUpdateCheck;

        bool settingsChanged;
        try
        {
            if (dialog.ShowDialog() == true)
            {
                // The update frequency is saved even when nothing else changed and no rescan is
                // needed.
                if (_settings.UpdateCheckFrequency != dialog.UpdateCheckFrequency)
                {
                    _settings.UpdateCheckFrequency = dialog.UpdateCheckFrequency;
                    _settings.Save();  // store the new frequency at once
                }

                // Only a change to file age, drive mode or exclusions requires a new scan.
                settingsChanged = _settings.Options.FileProtection != dialog.FileAge
                    || _settings.Options.ScanDrives != dialog.ScanMode
                    || oldExcludeDirectories != string.Join("\n", dialog.ExcludeDirectories);

                if (settingsChanged)
                {
                    _settings.Options.FileProtection = dialog.FileAge;
                    _settings.Options.ScanDrives = dialog.ScanMode;
                    _settings.ExcludeDirectories.Clear();
                    foreach (var directory in dialog.ExcludeDirectories)
                    {
                        _settings.ExcludeDirectories.Add(new ExcludeDirectorySetting { Name = directory });
                    }
                    ApplyExcludeDirectories();
                }
            }
            else
            {
                settingsChanged = false;
            }
        }
        finally
        {
            LeaveDialog(remembered);
        }

        if (settingsChanged)
        {
            // A running scan cannot be restarted directly. It is stopped, and HandleReady starts
            // it again.
            if (_readingDiscInfo)
            {
                _restartReadingAfterStop = true;
                StopReading();
            }
            else
            {
                StartReading();
            }
        }
    }

    private void HandleUpdateStatus(object? sender, string status)
    {
        if (_suppressStatusUpdates)
        {
            return;
        }

        Status2Label.Text = status;
        // An empty call at Background priority lets pending layout and render work run. This makes
        // the new status text visible while the cleanup runs synchronously on the UI thread.
        Dispatcher.Invoke(() => { }, System.Windows.Threading.DispatcherPriority.Background);
    }

    private void LegendAction_Execute(object sender, RoutedEventArgs e)
    {
        var remembered = EnterDialog("Legend...");
        try
        {
            var dialog = new LegendWindow() { Owner = this };
            dialog.ShowDialog();
        }
        finally
        {
            LeaveDialog(remembered);
        }
    }

    private void ApplyExcludeDirectories()
    {
        _dirReader.ExcludeDirs.Clear();

        foreach (var excludeDirectory in _settings.ExcludeDirectories)
        {
            _dirReader.ExcludeDirs.Add(excludeDirectory.Name);
        }

        // Also skip the system directories and the user and program directories.
        foreach (var excludeDirectory in CleanupRules.GetSkippedDirectories(
            FileSystemUtilities.GetWindowsDirectory(), FileSystemUtilities.FindDrives(true))
            .Concat(CleanupRules.SkippedUserAndProgramDirectories))
        {
            _dirReader.ExcludeDirs.Add(excludeDirectory);
        }
    }

    /// <summary>Shows the dialog caption in the status rows while a modal dialog is open.</summary>
    private (string Status1, string Status2, Visibility ProgressBarVisibility) EnterDialog(string caption)
    {
        // The previous status texts and progress bar visibility are returned so LeaveDialog can
        // restore them after the dialog closes.
        var remembered = (Status1Label.Text, Status2Label.Text, ScanProgressBar.Visibility);
        Status1Label.Text = string.Empty;
        Status2Label.Text = caption;
        ScanProgressBar.Visibility = Visibility.Collapsed;
        return remembered;
    }

    private void LeaveDialog((string Status1, string Status2, Visibility ProgressBarVisibility) remembered)
    {
        Status1Label.Text = remembered.Status1;
        Status2Label.Text = remembered.Status2;
        ScanProgressBar.Visibility = remembered.ProgressBarVisibility;
    }

    // Parses an integer, 0 on failure.
    private static int ParseIntOrZero(string? value)
    {
        return int.TryParse(value, out var result) ? result : 0;
    }
}
