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

			string[] electronCaches = ElectronCacheMasks(ClassicTeamsDirectory);
			// The 3 extra slots hold the new-Teams mask plus the two classic-Teams masks. If slots
			// are added or removed, this count has to change with them.
			string[] specifications = new string[3 + electronCaches.Length];
			int index = 0;

			specifications[index++] = Path.Combine(NewTeamsDirectory, "*");
			// After CopyTo, index has to move past the copied block, or the next masks would
			// overwrite the Electron entries.
			electronCaches.CopyTo(specifications, index); index += electronCaches.Length;
			specifications[index++] = Path.Combine(ClassicTeamsDirectory, "application cache", "Cache", "*");
			// This is the last slot, so index is not incremented here.
			specifications[index] = Path.Combine(ClassicTeamsDirectory, "tmp", "*");

			specification = specifications;
			smartFileProtection = SmartFileProtection.WindowsSession;
		}

		public static bool IsAvailable() => Directory.Exists(NewTeamsDirectory) || Directory.Exists(ClassicTeamsDirectory);

		/// <summary>
		/// Only folders under the new Teams directory are removed once they are empty. The classic
		/// Teams folders are left in place.
		/// </summary>
		protected override IEnumerable<string> GetDirectoriesToRemoveWhenEmpty(IReadOnlyList<string> files) => DirectoriesBelow(files, NewTeamsDirectory);

		public override CleanupCategory Category => CleanupCategory.Applications;
	}
}
