/*
 * Defines the common base of cleanup actions. Subclasses supply the need, category, icon and the
 * actual work in ExecuteCleanup, and callers run that work through Cleanup. Cleanup reports
 * ProcessingTextValue to UpdateStatus listeners first and always reports an empty status at the
 * end. OnCleanupDone runs only after ExecuteCleanup returns without throwing.
 */
using System.Windows.Media;

namespace SystemCleanup.CleanupActions;

public delegate void UpdateStatusEventHandler(CleanupActionBase sender, string status);

public abstract class CleanupActionBase
{
    /// <summary>
    /// Sent to listeners when Cleanup starts. It stays empty unless a subclass sets it.
    /// </summary>
    protected string ProcessingTextValue = string.Empty;
    private string _firstInfoLineValue = string.Empty;
    private string _secondInfoLineValue = string.Empty;

    public event UpdateStatusEventHandler? UpdateStatus;

    public abstract CleanupNeeded CleanupNeeded { get; }
    public abstract CleanupCategory Category { get; }
    public abstract ImageSource Icon { get; }

    /// <summary>True for actions that need administrator rights.</summary>
    public virtual bool RequiresAdministrator => false;

    public string Caption { get; protected set; } = string.Empty;
    public string FileProtection { get; set; } = string.Empty;

    /// <summary>
    /// False for actions that do not apply to this computer.
    /// </summary>
    public bool IsApplicable { get; set; } = true;

    public virtual string FirstInfoLine
    {
        get => _firstInfoLineValue;
        protected set => _firstInfoLineValue = value;
    }

    public virtual string SecondInfoLine
    {
        get => _secondInfoLineValue;
        protected set => _secondInfoLineValue = value;
    }

    public bool Enabled { get; set; }
    public bool DefaultEnabled { get; set; }

    public void Cleanup()
    {
        RaiseUpdateStatus(ProcessingTextValue);

        try
        {
            ExecuteCleanup();
            OnCleanupDone();
        }
        finally
        {
            // Runs even when ExecuteCleanup or OnCleanupDone throws, so listeners always see the
            // status cleared. The exception still reaches the caller.
            RaiseUpdateStatus(string.Empty);
        }
    }

    protected abstract void ExecuteCleanup();

    protected virtual void OnCleanupDone()
    {
    }

    protected void RaiseUpdateStatus(string status)
    {
        UpdateStatus?.Invoke(this, status);
    }
}
