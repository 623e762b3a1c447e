/*
 * Targets every file in the Prefetch folder under the Windows directory with the LastWeek
 * protection setting. The action declares that it needs administrator rights and reports itself
 * available when that folder exists.
 */
using System.Collections.Generic;
using System.IO;

namespace SystemCleanup.CleanupActions
{
	/// <summary>
	/// Action to empty the prefetch applications cache (Windows directory/Prefetch files).
	/// </summary>
	public sealed class EmptyPrefetchAppCacheAction : FileMaskCleanupAction
	{
		public override bool RequiresAdministrator => true;

		protected override void Initialize(out string caption, out IReadOnlyList<string> specification, out SmartFileProtection smartFileProtection)
		{
			caption = "Empty prefetch applications cache";
			specification = new[] { Path.Combine(FileSystemUtilities.GetWindowsDirectory(), "Prefetch", "*") };
			smartFileProtection = SmartFileProtection.LastWeek;
		}

		/// <summary>
		/// Checks only that the folder exists, not whether the current rights allow clearing it.
		/// </summary>
		public static bool IsAvailable() => Directory.Exists(Path.Combine(FileSystemUtilities.GetWindowsDirectory(), "Prefetch"));

		public override CleanupCategory Category => CleanupCategory.Windows;
	}
}
