namespace SystemCleanup.CleanupActions;

/// <summary>The list of all cleanup actions, with the currently selected subset.</summary>
public sealed class CleanupActionList
{
    /// <summary>
    /// Items keep insertion order, which is what SetEnabled's index and the indexer refer to;
    /// removing or reordering would shift those indices.
    /// </summary>
    private readonly List<CleanupActionBase> _items = [];
    /// <summary>
    /// Replaced wholesale after each Cleanup run, so it always reflects only the most recent run
    /// and is empty before the first one.
    /// </summary>
    public IReadOnlyList<(CleanupActionBase Action, string Message)> Errors { get; private set; } = [];

    public event UpdateStatusEventHandler? UpdateStatus;

    public void AddCleanupAction(CleanupActionBase action, bool defaultEnabled)
    {
        action.DefaultEnabled = defaultEnabled;
        // Status events are forwarded with the original sender, so listeners can tell which action
        // reported progress.
        action.UpdateStatus += (sender, status) => UpdateStatus?.Invoke(sender, status);
        _items.Add(action);
    }

    private static readonly string[] IgnoreFileMasks = [@"*\microsoft\office\data\opa*.bak", @"*\microsoft\office\data\data.bak", @"*\INSTALL.LOG"];

    /// <summary>Checks whether a file object should be cleaned up by any of the file-mask actions; true if at least one matched it.</summary>
    public bool CheckFile(string fileName, string fileProtection)
    {
        // Recycle bin contents and the ignore masks are excluded before any action sees the file,
        // so no file-mask action can claim them.
        if (CleanupRules.IsInRecycleBin(fileName) || IgnoreFile(fileName))
        {
            return false;
        }

        var result = false;
        // Every file-mask action is asked even after a match, because each one may record the file
        // in its own list; stopping at the first hit would leave later actions without it.
        foreach (var item in _items)
        {
            if (item is FileMaskCleanupAction fileMaskItem && fileMaskItem.CheckFile(fileName, fileProtection))
            {
                result = true;
            }
        }

        return result;
    }

    /// <summary>Resets all file-mask actions' file lists.</summary>
    public void ResetFileMaskItems()
    {
        foreach (var item in _items)
        {
            if (item is FileMaskCleanupAction fileMaskItem)
            {
                fileMaskItem.ResetFileList();
            }
        }
    }

    /// <summary>Kicks off each applicable special action's "is there anything to do?" check without blocking and
    /// returns the completing task. The checks run one after another on a background task.</summary>
    public Task DetermineCleanupNeededAsync()
    {
        // The applicable actions are captured on the calling thread before the background task
        // starts, so later changes to the list do not affect this run.
        var specialActions = _items.OfType<SpecialCleanupAction>().Where(action => action.IsApplicable).ToList();
        return Task.Run(() =>
        {
            foreach (var action in specialActions)
            {
                // Checks run sequentially on one background thread; a throwing check ends the loop
                // and faults the returned task, so later actions are not checked.
                action.DetermineCleanupNeeded();
            }
        });
    }

    public void SetEnabled(int cleanupItemIndex, bool enabled)
    {
        // The index must be within 0 to Count minus 1; anything else throws from the list indexer.
        _items[cleanupItemIndex].Enabled = enabled;
    }

    /// <summary>Runs every enabled action, isolating failures so one broken provider can't stop the rest;
    /// failures are gathered in <see cref="Errors"/>.</summary>
    public void Cleanup()
    {
        var errors = new List<(CleanupActionBase, string)>();
        foreach (var item in _items)
        {
            if (!item.Enabled)
            {
                continue;
            }
            // Any exception is caught per action, so a failing action is recorded and the
            // remaining enabled actions still run.
            try
            {
                item.Cleanup();
            }
            catch (Exception ex)
            {
                // Only the message is kept, not the exception, so stack traces are lost once the
                // run finishes.
                errors.Add((item, ex.Message));
            }
        }
        // Assigned only after the loop completes, so readers never observe a partially filled
        // error list from the current run.
        Errors = errors;
    }

    public int Count => _items.Count;

    public CleanupActionBase this[int index] => _items[index];

    private static bool IgnoreFile(string fileName) => FileSystemUtilities.MatchesAnyMask(fileName, IgnoreFileMasks);
}
