/*
 * Declares the fixed set of cleanup actions as definitions. Each definition pairs an action type
 * with a factory that builds a fresh instance and a default-enabled flag, and some also carry an
 * availability check. Select walks that set in declared order and yields each definition with its
 * computed availability. It drops unavailable actions unless the caller asks for everything. Two
 * caption tables sit beside the set: one maps old caption strings to current ones, where several
 * old names can point at the same new name, and one lists captions of actions no longer in the
 * set.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SystemCleanup.CleanupActions;

/// <summary>The catalog of cleanup actions: the full action set with its default-enabled and availability
/// flags, and how old captions map onto current ones.</summary>
public static class CleanupActionCatalog
{
    /// <summary>
    /// The entries are built once, when the class is first used, and Select yields them in the
    /// order they appear here. Every entry goes through CleanupActionDefinition.For, so the type
    /// argument decides what Create builds. Entries given no availability check, such as the Run
    /// dialog list or the backup-files action, carry a null IsAvailable and are reported as
    /// available on every PC. All other entries depend on their action's static IsAvailable method.
    /// </summary>
    [SuppressMessage("Reliability", "CA2104:Do not declare read only mutable reference types",
        Justification = "The catalog never changes at runtime; the tuple type just cannot declare 'init_' accessors.")]
    public static IReadOnlyList<CleanupActionDefinition> All { get; } =
    [
        CleanupActionDefinition.For<ClearBdsHistoryAction>(defaultEnabled: false, ClearBdsHistoryAction.IsAvailable),
        CleanupActionDefinition.For<ClearOfficeRecentFileListsAction>(defaultEnabled: false, ClearOfficeRecentFileListsAction.IsAvailable),
        CleanupActionDefinition.For<ClearWindowsAccessoriesRecentFileListsAction>(defaultEnabled: false, ClearWindowsAccessoriesRecentFileListsAction.IsAvailable),
        CleanupActionDefinition.For<ClearWindowsMediaPlayerHistoryAction>(defaultEnabled: false, ClearWindowsMediaPlayerHistoryAction.IsAvailable),
        CleanupActionDefinition.For<ClearWindowsRecentlyUsedDocumentsAction>(defaultEnabled: false),
        CleanupActionDefinition.For<ClearWindowsRunMruAction>(defaultEnabled: false),
        CleanupActionDefinition.For<ClearWinRarHistoryAction>(defaultEnabled: false, ClearWinRarHistoryAction.IsAvailable),
        CleanupActionDefinition.For<ClearWinZipHistoryAction>(defaultEnabled: false, ClearWinZipHistoryAction.IsAvailable),
        CleanupActionDefinition.For<CleanupComponentStoreAction>(defaultEnabled: false, CleanupComponentStoreAction.IsAvailable),
        CleanupActionDefinition.For<DeleteBackupFilesAction>(defaultEnabled: true),
        CleanupActionDefinition.For<DeleteCheckDiskLostClustersAction>(defaultEnabled: true),
        CleanupActionDefinition.For<DeleteCrashDumpsAction>(defaultEnabled: true),
        CleanupActionDefinition.For<DeleteOldRestorePointsAction>(defaultEnabled: false, DeleteOldRestorePointsAction.IsAvailable),
        CleanupActionDefinition.For<DeleteOracleClientLogFilesAction>(defaultEnabled: true, DeleteOracleClientLogFilesAction.IsAvailable),
        CleanupActionDefinition.For<DeletePreviousWindowsInstallationAction>(defaultEnabled: false, DeletePreviousWindowsInstallationAction.IsAvailable),
        CleanupActionDefinition.For<DeleteTemporaryBdsFilesAction>(defaultEnabled: true, DeleteTemporaryBdsFilesAction.IsAvailable),
        CleanupActionDefinition.For<DeleteTemporaryWindowsInstallationFilesAction>(defaultEnabled: false, DeleteTemporaryWindowsInstallationFilesAction.IsAvailable),
        CleanupActionDefinition.For<DeleteTemporaryFilesAction>(defaultEnabled: true),
        CleanupActionDefinition.For<DeleteTemporaryWordFilesAction>(defaultEnabled: true),
        CleanupActionDefinition.For<DeleteThumbnailsCacheFilesAction>(defaultEnabled: true),
        CleanupActionDefinition.For<DeleteVisualStudioBuildOutputAction>(defaultEnabled: false, DeleteVisualStudioBuildOutputAction.IsAvailable),
        CleanupActionDefinition.For<DeleteWindowsDebugMemoryDumpFilesAction>(defaultEnabled: true),
        CleanupActionDefinition.For<DeleteWindowsErrorReportsAction>(defaultEnabled: true),
        CleanupActionDefinition.For<DeleteWindowsLogFilesAction>(defaultEnabled: true),
        CleanupActionDefinition.For<DeleteWindowsUpdateTemporaryFilesAction>(defaultEnabled: true),
        CleanupActionDefinition.For<EmptyChromeCacheAction>(defaultEnabled: true, EmptyChromeCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyDeliveryOptimizationCacheAction>(defaultEnabled: true, EmptyDeliveryOptimizationCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyDirectXShaderCacheAction>(defaultEnabled: true, EmptyDirectXShaderCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyDiscordCacheAction>(defaultEnabled: true, EmptyDiscordCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyEdgeCacheAction>(defaultEnabled: true, EmptyEdgeCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyEventLogAction>(defaultEnabled: false),
        CleanupActionDefinition.For<EmptyFirefoxCacheAction>(defaultEnabled: true, EmptyFirefoxCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyIeCacheAction>(defaultEnabled: true),
        CleanupActionDefinition.For<EmptyJavaCacheAction>(defaultEnabled: true, EmptyJavaCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyNpmCacheAction>(defaultEnabled: true, EmptyNpmCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyNuGetCacheAction>(defaultEnabled: true, EmptyNuGetCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyNuGetPackagesFolderAction>(defaultEnabled: false, EmptyNuGetPackagesFolderAction.IsAvailable),
        CleanupActionDefinition.For<EmptyOutlookDeletedItemsFolderAction>(defaultEnabled: false, EmptyOutlookDeletedItemsFolderAction.IsAvailable),
        CleanupActionDefinition.For<EmptyOutlookSecureTempDirectoryAction>(defaultEnabled: true, EmptyOutlookSecureTempDirectoryAction.IsAvailable),
        CleanupActionDefinition.For<EmptyPipCacheAction>(defaultEnabled: true, EmptyPipCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyPrefetchAppCacheAction>(defaultEnabled: false, EmptyPrefetchAppCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyRecycleBinAction>(defaultEnabled: true, EmptyRecycleBinAction.IsAvailable),
        CleanupActionDefinition.For<EmptySlackCacheAction>(defaultEnabled: true, EmptySlackCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyTeamsCacheAction>(defaultEnabled: true, EmptyTeamsCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyUserTemporaryDirectoryAction>(defaultEnabled: true),
        CleanupActionDefinition.For<EmptyVisualStudioCachesAction>(defaultEnabled: true, EmptyVisualStudioCachesAction.IsAvailable),
        CleanupActionDefinition.For<EmptyVisualStudioCodeCacheAction>(defaultEnabled: true, EmptyVisualStudioCodeCacheAction.IsAvailable),
        CleanupActionDefinition.For<EmptyWindowsTemporaryDirectoryAction>(defaultEnabled: true),
        CleanupActionDefinition.For<EmptyYarnCacheAction>(defaultEnabled: true, EmptyYarnCacheAction.IsAvailable),
        CleanupActionDefinition.For<ExecuteDiskCleanupAction>(defaultEnabled: false, ExecuteDiskCleanupAction.IsAvailable),
    ];

    /// <summary>The actions to offer on this PC: when <paramref name="showAll"/> is false, only the ones whose
    /// software or location exists locally; when true, all of them, each with its availability flag.</summary>
    public static IEnumerable<(CleanupActionDefinition Definition, bool IsAvailable)> Select(bool showAll)
    {
        // Select is an iterator, so nothing runs until the caller enumerates the result. Each new
        // enumeration calls every availability check again rather than reusing earlier answers. A
        // caller that walks the sequence twice pays for the checks twice and may see different
        // results if the PC changed in between.
        foreach (var definition in All)
        {
            // A null check counts as available, and the || short-circuits so a null delegate is
            // never invoked. For example, DeleteBackupFilesAction has no check and gets true.
            // EmptyChromeCacheAction gets whatever its IsAvailable method returns at this moment.
            var isAvailable = definition.IsAvailable is null || definition.IsAvailable();
            // With showAll false, an unavailable action is skipped. With showAll true it is still
            // yielded, but its flag stays false so the caller can tell it apart from available
            // ones. Available actions are yielded in both modes.
            if (isAvailable || showAll)
            {
                // The flag returned is the one just computed, so the caller does not need to call
                // IsAvailable again.
                yield return (definition, isAvailable);
            }
        }
    }

    /// <summary>Captions that were renamed, mapped from the old name to the current one.</summary>
    public static IReadOnlyDictionary<string, string> RenamedCaptions { get; } = new Dictionary<string, string>
    {
        ["Clear Internet Explorer cache"] = "Empty Internet Explorer (WinINet) cache",
        ["Clear Internet Explorer (WinINet) cache"] = "Empty Internet Explorer (WinINet) cache",
        ["Clear Start menu Run recently used commands list"] = "Clear Run dialog (Win+R) recently used commands list",
        ["Delete Scandisk saved lost clusters"] = "Delete CHKDSK saved lost clusters (*.chk)",
        ["Delete temporary Borland Developer Studio files"] = "Delete temporary Delphi / RAD Studio files",
        ["Clear Borland Developer Studio history"] = "Clear Delphi / RAD Studio history",
        ["Clear Mozilla Firefox cache"] = "Empty Mozilla Firefox cache",
        ["Empty Visual Studio caches (solution index, component cache)"] = "Empty Visual Studio caches",
    };

    /// <summary>Old captions of actions that were removed.</summary>
    public static IReadOnlyList<string> RemovedCaptions { get; } =
    [
        "Delete Scandisk log files",
        "Delete auto created help-related files (*.gid, *.fts, *.ftg)",
        "Delete Windows Update uninstall information",
        "Clear RealOne Player history",
        "Clear Nero Burning Rom history",
        "Clear Dreamweaver history",
        "Delete temporary Microsoft Visual Studio files (BETA!)",
        "Clear network history",
        "Clear Internet Explorer cookies",
        "Clear Internet Explorer history",
        "Clear Mozilla Firefox cookies",
        "Clear Mozilla Firefox history",
    ];
}

/// <summary>An action type together with its default-enabled flag and a way to build a fresh instance.</summary>
public sealed record CleanupActionDefinition(
    Type ActionType,
    Func<CleanupActionBase> Create,
    bool DefaultEnabled,
    Func<bool>? IsAvailable = null)
{
    /// <summary>
    /// This generic factory builds every catalog entry. The new() constraint guarantees a public
    /// parameterless constructor, so Create can be a static lambda that captures nothing and
    /// returns a new TAction on each call. typeof(TAction) records the type without building an
    /// instance. The argument order differs from the record's positional order: defaultEnabled
    /// comes first here. isAvailable is passed through unchanged and defaults to null, which Select
    /// treats as always available.
    /// </summary>
    public static CleanupActionDefinition For<TAction>(bool defaultEnabled, Func<bool>? isAvailable = null)
        where TAction : CleanupActionBase, new() =>
        new(typeof(TAction), static () => new TAction(), defaultEnabled, isAvailable);
}
