/*
 * Builds file masks for Outlook's secure temporary folders by probing the Security key of each
 * Office version from 9 to 16 in the current user's hive and reading its OutlookSecureTempFolder
 * value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace SystemCleanup.CleanupActions
{
	/// <summary>
	/// Action to empty the Outlook Secure Temporary Folder (the per-user one Outlook writes in-bound attachments to).
	/// </summary>
	public sealed class EmptyOutlookSecureTempDirectoryAction : FileMaskCleanupAction
	{
		private const int FirstOfficeVersion = 9; // Outlook 2000, Office 9.0

		private const int LastOfficeVersion = 16; // Outlook 2016/2019/2021+

		private static string SecurityKey(int officeVersion) => $@"Software\Microsoft\Office\{officeVersion}.0\Outlook\Security";

		protected override void Initialize(out string caption, out IReadOnlyList<string> specification, out SmartFileProtection smartFileProtection)
		{
			caption = "Empty Outlook Secure Temporary File folder";
			smartFileProtection = SmartFileProtection.WindowsSession;

			List<string> specifications = [];
			for (int officeVersion = FirstOfficeVersion; officeVersion <= LastOfficeVersion; officeVersion++)
			{
				using RegistryKey? securityKey = Registry.CurrentUser.OpenSubKey(SecurityKey(officeVersion));
				// A version adds a mask only when the value is a string naming an existing
				// directory; a folder found under 16.0 becomes that path joined with "*". Versions
				// without a key or value are skipped, so the list may end up empty.
				if (securityKey?.GetValue("OutlookSecureTempFolder") is string folder && Directory.Exists(folder))
				{
					specifications.Add(Path.Combine(folder, "*"));
				}
			}
			specification = specifications;
		}

		public static bool IsAvailable()
		{
			for (int officeVersion = FirstOfficeVersion; officeVersion <= LastOfficeVersion; officeVersion++)
			{
				using RegistryKey? securityKey = Registry.CurrentUser.OpenSubKey(SecurityKey(officeVersion));
				// Returns true on the first Security key that opens, without reading the folder
				// value, so this can be true while Initialize produces no masks.
				if (securityKey is not null)
				{
					return true;
				}
			}
			return false;
		}

		public override CleanupCategory Category => CleanupCategory.Applications;
	}
}
