using System.Diagnostics;
using System.Windows.Media;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This action clears all Windows event logs.
/// </summary>
public sealed class EmptyEventLogAction : SpecialCleanupAction
{
    public override bool RequiresAdministrator
        => true;

    protected override void Initialize( out string caption , out string processingText , out string firstInfoLine , out string secondInfoLine )
    {
        caption = "Empty Windows event logs";
        processingText = "Emptying Windows event logs...";
        firstInfoLine = "This action will clear all Windows event logs";
        secondInfoLine = "(Application, Security, System and the others).";
    }

    protected override void ExecuteCleanup()
    {
        base.ExecuteCleanup();

        foreach( EventLog eventLog in EventLog.GetEventLogs() )
        {
            using( eventLog )
                eventLog.Clear();
        }
    }

    protected override CleanupNeeded CheckCleanupNeeded()
    {
        bool hasEntries = false;
        foreach( EventLog eventLog in EventLog.GetEventLogs() )
        {
            using( eventLog )
                hasEntries |= eventLog.Entries.Count > 0;
        }

        return ToCleanupNeeded( hasEntries );
    }

    protected override ImageSource? BaseIcon
        => ActionIcons.EventLog;

    public override CleanupCategory Category
        => CleanupCategory.LogsAndErrorReports;
}
