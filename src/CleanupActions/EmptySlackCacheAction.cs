/*
 * Clears Slack's cache by giving the base closed-app action three settings: the Electron cache
 * masks for the Slack folder in roaming app data, the process name "slack" and the WindowsSession
 * protection setting.
 */
using System.Collections.Generic;
using System.IO;

namespace SystemCleanup.CleanupActions
{
	/// <summary>
	/// Action to empty the Slack cache (%AppData%\Slack).
	/// </summary>
	public sealed class EmptySlackCacheAction : ClosedAppCacheAction
	{
		private static string AppDirectory => Path.Combine(RoamingAppData, "Slack");

		protected override string ApplicationName => "Slack";

		/// <summary>
		/// A new list is built on each access.
		/// </summary>
		protected override IReadOnlyList<string> ProcessNames => new List<string> { "slack" };

		protected override void Initialize(out string caption, out IReadOnlyList<string> specification, out SmartFileProtection smartFileProtection)
		{
			caption = "Empty Slack cache";
			specification = ElectronCacheMasks(AppDirectory);
			smartFileProtection = SmartFileProtection.WindowsSession;
		}

		/// <summary>
		/// Only the presence of the Slack folder is checked.
		/// </summary>
		public static bool IsAvailable() => Directory.Exists(AppDirectory);

		public override CleanupCategory Category => CleanupCategory.Applications;
	}
}
