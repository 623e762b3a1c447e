/*
 * Turns a set of cleanup actions into display groups, one per category in category order, with
 * each group sorted by caption. When two or more categories are small, their actions are instead
 * pooled into a single trailing group titled OtherTitle.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SystemCleanup.CleanupActions;

public sealed record CleanupGroup(string Title, [property: SuppressMessage("Reliability", "CA2104:Do not declare read only mutable reference types", Justification = "An arbitrary Enumerable.GroupBy sequence has no stable container interface; this record only carries the display order.")] IReadOnlyList<CleanupActionBase> Actions);

public static class CleanupGroups
{
    public const string OtherTitle = "Other";

    /// <summary>A category with more actions than this gets its own group; when several categories are this small, they merge into "Other".</summary>
    public const int SmallCategoryMaximum = 2;

    public static string GetTitle(CleanupCategory category) =>
        category switch
        {
            CleanupCategory.TemporaryFiles => "Temporary files",
            CleanupCategory.Browsers => "Browsers",
            CleanupCategory.Applications => "Applications",
            CleanupCategory.Development => "Development",
            CleanupCategory.LogsAndErrorReports => "Logs and error reports",
            CleanupCategory.Windows => "Windows",
            CleanupCategory.RecentlyUsedListsAndHistory => "Recently used lists and history",
            _ => throw new ArgumentOutOfRangeException(nameof(category))
        };

    /// <summary>One group per category, but when at least two categories have at most
    /// <see cref="SmallCategoryMaximum"/> entries, those are merged into one final group titled <see cref="OtherTitle"/>.</summary>
    public static IReadOnlyList<CleanupGroup> Create(IEnumerable<CleanupActionBase> actions)
    {
        // OrderBy on the grouping key sorts by the category value, which fixes the order of the
        // per-category groups.
        var categories = actions.GroupBy(action => action.Category).OrderBy(group => group.Key).ToList();
        var smallCategories = categories.Where(group => group.Count() <= SmallCategoryMaximum).ToList();
        // Example: Browsers with 5 actions, Development with 1 and Windows with 2 gives two small
        // categories, so both move into Other. If Development were the only small one, it would
        // keep its own group, because an Other holding one category would only rename it.
        var mergeSmallCategories = smallCategories.Count >= 2;

        var groups = new List<CleanupGroup>();
        foreach (var category in categories)
        {
            if (!mergeSmallCategories || !smallCategories.Contains(category))
            {
                groups.Add(new CleanupGroup(GetTitle(category.Key), SortByCaption(category)));
            }
        }

        if (mergeSmallCategories)
        {
            // Captions are sorted across all the merged categories, so Other interleaves their
            // actions instead of keeping each category's actions together.
            groups.Add(new CleanupGroup(OtherTitle, SortByCaption(smallCategories.SelectMany(category => category))));
        }

        return groups;
    }

    private static List<CleanupActionBase> SortByCaption(IEnumerable<CleanupActionBase> actions) =>
        actions.OrderBy(action => action.Caption, StringComparer.CurrentCultureIgnoreCase).ToList();
}
