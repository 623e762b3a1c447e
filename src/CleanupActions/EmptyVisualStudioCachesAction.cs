/*
 * Clears Visual Studio's per-solution file content indexes and its per-version component model
 * caches. The base closed-app action is given the devenv process name and the LastWeek protection
 * setting.
 */
using System.Collections.Generic;
using System.IO;

namespace SystemCleanup.CleanupActions;

/// <summary>
/// Action to empty the Visual Studio's file content index and component cache.
/// </summary>
public sealed class EmptyVisualStudioCachesAction : ClosedAppCacheAction
{
	protected override string ApplicationName => "Visual Studio";

	protected override IReadOnlyList<string> ProcessNames => new List<string> { "devenv" };

	protected override void Initialize(out string caption, out IReadOnlyList<string> specification, out SmartFileProtection smartFileProtection)
	{
		caption = "Empty Visual Studio caches";
		// The first mask is relative with wildcard folder levels and matches, for example,
		// .vs\MySolution\FileContentIndex\*. The second mask spans every version folder under
		// LocalAppData.
		specification =
			[
				@"*\.vs\*\FileContentIndex\*",
				Path.Combine(LocalAppData, "Microsoft", "VisualStudio", "*", "ComponentModelCache", "*"),
			];
		smartFileProtection = SmartFileProtection.LastWeek;
	}

	/// <summary>
	/// Uses DeleteVisualStudioBuildOutputAction's check, so both actions share one availability
	/// test.
	/// </summary>
	public static bool IsAvailable() => DeleteVisualStudioBuildOutputAction.IsAvailable();

	public override CleanupCategory Category => CleanupCategory.Development;
}
