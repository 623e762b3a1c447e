/*
 * Points the base cache action at pip's Cache folder under local app data with the LastWeek
 * protection setting. IsAvailable checks that same folder.
 */
using System.Collections.Generic;
using System.IO;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// Action to empty the Python pip's HTTP cache (%LOCALAPPDATA%\pip\Cache).
/// </summary>
public sealed class EmptyPipCacheAction : FolderCacheAction
{
	/// <summary>
	/// Recomputed from LocalAppData on each access.
	/// </summary>
	private static string CacheDirectory => Path.Combine(LocalAppData, "pip", "Cache");

	protected override void InitializeCache(out string caption, out IReadOnlyList<string> cacheDirectories, out SmartFileProtection smartFileProtection)
	{
		caption = "Empty pip cache (Python)";
		cacheDirectories = new List<string> { CacheDirectory };
		smartFileProtection = SmartFileProtection.LastWeek;
	}

	public static bool IsAvailable() => AnyDirectoryExists(CacheDirectory);

	public override CleanupCategory Category => CleanupCategory.Development;
}
