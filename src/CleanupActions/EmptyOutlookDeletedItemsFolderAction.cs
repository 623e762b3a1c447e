/*
 * Empties Outlook's Deleted Items folder through late-bound COM automation. ExecuteCleanup creates
 * an Outlook.Application object, takes its MAPI namespace, fetches the default folder with the
 * constant 3 and removes items until the count reaches zero. The application object is released in
 * a finally block whether or not the loop throws. IsAvailable looks for any of three per-version
 * Outlook keys in the current user's registry hive.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Media;

namespace SystemCleanup.CleanupActions
{
	/// <summary>
	/// Action to empty the Outlook "Deleted Items" folder.
	/// Outlook 2000/2003 are automated through late-bound COM.
	/// </summary>
	public sealed class EmptyOutlookDeletedItemsFolderAction : SpecialCleanupAction
	{
		// OlDefaultFolders.olFolderDeletedItems.
		private const int OlFolderDeletedItems = 3;

		protected override void Initialize(out string caption, out string processingText, out string firstInfoLine, out string secondInfoLine)
		{
			caption = "Empty Outlook Deleted Items folder";
			processingText = "Cleaning Outlook \"Deleted Items\" folder...";
			firstInfoLine = "This action will empty the Outlook \"Deleted Items\" folder";
			secondInfoLine = "(Outlook 2000-2003).";
		}

		protected override void ExecuteCleanup()
		{
			base.ExecuteCleanup();

			dynamic application = CreateOutlookApplication();
			try
			{
				dynamic mapiNamespace = application.GetNamespace("MAPI");
				dynamic deletedItemsFolder = mapiNamespace.GetDefaultFolder(OlFolderDeletedItems);

				// Count is re-read on every pass and item 1 is removed each time. Outlook
				// collections are 1-based and shift down after a removal, so always taking the
				// first item drains the folder without tracking an index.
				while (deletedItemsFolder.Items.Count > 0)
				{
					deletedItemsFolder.Items.Remove(1);
				}
			}
			finally
			{
				Marshal.ReleaseComObject(application);
			}
		}

		public static bool IsAvailable()
		{
			// Classic Outlook registered itself under its Office version number.
			return FileSystemUtilities.RegistryKeyExists(Microsoft.Win32.Registry.CurrentUser, @"Software\Microsoft\Office\9.0\Outlook")
				|| FileSystemUtilities.RegistryKeyExists(Microsoft.Win32.Registry.CurrentUser, @"Software\Microsoft\Office\10.0\Outlook")
				|| FileSystemUtilities.RegistryKeyExists(Microsoft.Win32.Registry.CurrentUser, @"Software\Microsoft\Office\11.0\Outlook");
		}

		/// <summary>
		/// Throws InvalidOperationException when the ProgID is not registered or the created
		/// instance is null; ExecuteCleanup then fails before its try block, with nothing to
		/// release.
		/// </summary>
		private static object CreateOutlookApplication() =>
			Activator.CreateInstance(Type.GetTypeFromProgID("Outlook.Application") ?? throw new InvalidOperationException("Outlook is not installed."))
			?? throw new InvalidOperationException("Could not create an Outlook.Application instance.");

		protected override ImageSource BaseIcon => ActionIcons.Outlook;

		public override CleanupCategory Category => CleanupCategory.RecentlyUsedListsAndHistory;
	}
}
