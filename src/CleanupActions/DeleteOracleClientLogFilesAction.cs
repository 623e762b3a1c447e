using Microsoft.Win32;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Oracle client log files (<c>sqlnet.log</c>, <c>%USERPROFILE%\oradiag_*</c>).
/// </summary>
public sealed class DeleteOracleClientLogFilesAction : FileMaskCleanupAction
{
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete Oracle client log files";
        specification =
        [
            @"*\sqlnet.log",
            Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.UserProfile ) , "oradiag_*" , "*" ),
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    /// <summary>
    /// Checks if an Oracle client is installed.
    /// </summary>
    public static bool IsAvailable()
        => FileSystemUtilities.RegistryKeyExists( Registry.LocalMachine , @"SOFTWARE\ORACLE" );

    public override CleanupCategory Category
        => CleanupCategory.LogsAndErrorReports;
}
