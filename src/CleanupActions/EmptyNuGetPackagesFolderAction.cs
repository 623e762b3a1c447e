using System;
using System.Collections.Generic;
using System.IO;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// Action to empty the NuGet global packages folder (%UserProfile%\.nuget\packages).
/// That's where all the packages of all the projects on the machine are downloaded to.
/// </summary>
public sealed class EmptyNuGetPackagesFolderAction : FolderCacheAction
{
	private static string PackagesDirectory =>
		Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nuget", "packages");

	protected override void InitializeCache(out string caption, out IReadOnlyList<string> cacheDirectories, out SmartFileProtection smartFileProtection)
	{
		caption = "Empty NuGet global packages folder";
		// The global packages folder holds packages for every project on the machine, so anything
		// removed is downloaded again at the next restore.
		cacheDirectories = new List<string> { PackagesDirectory };
		smartFileProtection = SmartFileProtection.LastWeek;
	}

	/// <summary>
	/// Availability rests only on whether the packages folder exists, not on whether it holds
	/// anything.
	/// </summary>
	public static bool IsAvailable() => AnyDirectoryExists(PackagesDirectory);

	public override CleanupCategory Category => CleanupCategory.Development;
}
