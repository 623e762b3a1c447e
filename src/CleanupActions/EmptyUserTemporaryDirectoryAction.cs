/*
 * Targets every file in the user temporary directory given by FileSystemUtilities, with the
 * WindowsSession protection setting.
 */
using System.Collections.Generic;
using System.IO;

namespace SystemCleanup.CleanupActions
{
	/// <summary>
	/// Action to empty the user temporary directory.
	/// </summary>
	public sealed class EmptyUserTemporaryDirectoryAction : FileMaskCleanupAction
	{
		protected override void Initialize(out string caption, out IReadOnlyList<string> specification, out SmartFileProtection smartFileProtection)
		{
			caption = "Empty user temporary directory";
			specification = new[] { Path.Combine(FileSystemUtilities.GetTempDirectory(), "*") };
			smartFileProtection = SmartFileProtection.WindowsSession;
		}

		public override CleanupCategory Category => CleanupCategory.TemporaryFiles;
	}
}
