/*
 * Combines masks for both Teams layouts. All files under the new Teams local cache are targeted.
 * The classic folder in roaming app data adds its Electron cache masks plus its application cache
 * and tmp contents. Either process name, ms-teams or Teams, goes to the base class. Emptied
 * directories are offered for removal only below the new Teams folder.
 */
using System.Collections.Generic;
using System.IO;

namespace SystemCleanup.CleanupActions
{
	/// <summary>
	/// Action to empty the Microsoft Teams caches - the "new" Teams (a Microsoft Store app) lives under %LocalAppData%\Packages\MSTeams_8wekyb3d8bbwe,
	/// the classic Teams at %AppData%\Microsoft\Teams.
	/// </summary>
	public sealed class EmptyTeamsCacheAction : ClosedAppCacheAction
	{
		private static string NewTeamsDirectory => Path.Combine(LocalAppData, "Packages", "MSTeams_8wekyb3d8bbwe", "LocalCache", "Microsoft", "MSTeams");

		private static string ClassicTeamsDirectory => Path.Combine(RoamingAppData, "Microsoft", "Teams");

		protected override string ApplicationName => "Microsoft Teams";

		protected override IReadOnlyList<string> ProcessNames => new List<string> { "ms-teams", "Teams" };

		protected override void Initialize(out string caption, out IReadOnlyList<string> specification, out SmartFileProtection smartFileProtection)
		{
			caption = "Empty Microsoft Teams cache";

			// The spread inserts every mask that ElectronCacheMasks returns, placed between the
			// new Teams mask and the two classic extras.
			specification =
			[
				Path.Combine(NewTeamsDirectory, "*"),
				.. ElectronCacheMasks(ClassicTeamsDirectory),
				Path.Combine(ClassicTeamsDirectory, "application cache", "Cache", "*"),
				Path.Combine(ClassicTeamsDirectory, "tmp", "*"),
			];
			smartFileProtection = SmartFileProtection.WindowsSession;
		}

		/// <summary>
		/// One layout being present is enough, yet Initialize still lists masks for both.
		/// </summary>
		public static bool IsAvailable() => Directory.Exists(NewTeamsDirectory) || Directory.Exists(ClassicTeamsDirectory);

		protected override IEnumerable<string> GetDirectoriesToRemoveWhenEmpty(IReadOnlyList<string> files) => DirectoriesBelow(files, NewTeamsDirectory);

		public override CleanupCategory Category => CleanupCategory.Applications;
	}
}
