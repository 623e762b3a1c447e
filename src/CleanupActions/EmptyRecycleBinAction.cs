/*
 * Empties the recycle bin through FileSystemUtilities and derives the action's status, info lines
 * and icon from the bin's item count and size. Each property calls GetRecycleBinItemCount again
 * instead of reusing one reading.
 */
using System.Windows.Media;

namespace SystemCleanup.CleanupActions
{
	/// <summary>
	/// Action to empty the Windows recycle bin.
	/// </summary>
	public sealed class EmptyRecycleBinAction : SpecialCleanupAction
	{
		protected override void Initialize(out string caption, out string processingText, out string firstInfoLine, out string secondInfoLine)
		{
			caption = "Empty Windows recycle bin";
			processingText = "Empty Windows recycle bin...";
			firstInfoLine = string.Empty;
			secondInfoLine = string.Empty;
		}
		protected override void ExecuteCleanup()
		{
			base.ExecuteCleanup();
			FileSystemUtilities.EmptyRecycleBin();
		}

		#region Execution Control

		/// <summary>
		/// A count of 3 gives Yes and 0 gives No. Any negative value, such as -1, gives Unknown.
		/// </summary>
		public override CleanupNeeded CleanupNeeded =>
			FileSystemUtilities.GetRecycleBinItemCount() switch
			{
				> 0 => CleanupNeeded.Yes,
				0 => CleanupNeeded.No,
				_ => CleanupNeeded.Unknown,
			};

		#endregion

		#region Action Options

		/// <summary>
		/// -1 gets generic wording, while 0 and 1 get their own phrasing. Any other count, for
		/// example 5, reads "The recycle bin contains 5 files."
		/// </summary>
		public override string FirstInfoLine =>
			FileSystemUtilities.GetRecycleBinItemCount() switch
			{
				-1 => "This action will empty the recycle bin.",
				0 => "The recycle bin is empty.",
				1 => "The recycle bin contains one file.",
				var itemCount => $"The recycle bin contains {itemCount} files.",
			};

		/// <summary>
		/// The icon variant follows CleanupNeeded, which queries the count once more.
		/// </summary>
		protected override ImageSource BaseIcon => ActionIcons.RecycleBin(CleanupNeeded == CleanupNeeded.Yes);

		/// <summary>
		/// The size is fetched only when the bin is known to hold items; otherwise the base class
		/// text is used.
		/// </summary>
		public override string SecondInfoLine =>
			CleanupNeeded switch
			{
				CleanupNeeded.Yes => "Total size of files in recycle bin: " + FileSystemUtilities.FormatDiscSpace(FileSystemUtilities.GetRecycleBinSize()),
				_ => base.SecondInfoLine,
			};

		#endregion

		public static bool IsAvailable() => FileSystemUtilities.RecycleBinFunctionsSupported();

		public override CleanupCategory Category => CleanupCategory.TemporaryFiles;
	}
}
