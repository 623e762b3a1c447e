/*
 * Supplies the base cache action with a caption, the two NuGet HTTP cache folders under local app
 * data and the LastWeek protection setting. IsAvailable checks the same pair of folders.
 */
using System.Collections.Generic;
using System.IO;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// Action to empty the NuGet HTTP caches
/// (%LOCALAPPDATA%\NuGet\v3-cache and %LOCALAPPDATA%\NuGet\http-cache).
/// </summary>
public sealed class EmptyNuGetCacheAction : FolderCacheAction
{
	/// <summary>
	/// Recomputed from LocalAppData on each access rather than stored.
	/// </summary>
	private static string V3Cache => Path.Combine(LocalAppData, "NuGet", "v3-cache");

	private static string HttpCache => Path.Combine(LocalAppData, "NuGet", "http-cache");

	protected override void InitializeCache(out string caption, out IReadOnlyList<string> cacheDirectories, out SmartFileProtection smartFileProtection)
	{
		caption = "Empty NuGet HTTP cache";
		cacheDirectories = new List<string> { V3Cache, HttpCache };
		smartFileProtection = SmartFileProtection.LastWeek;
	}

	/// <summary>
	/// Passes both folders, the same pair handed to InitializeCache, to AnyDirectoryExists.
	/// </summary>
	public static bool IsAvailable() => AnyDirectoryExists(V3Cache, HttpCache);

	public override CleanupCategory Category => CleanupCategory.Development;
}
