using SystemCleanup.CleanupActions;

namespace SystemCleanup.Tests;

public class GroupsTests
{
    [Fact]
    public void GroupsFollowTheCategoriesSortedByCaptionAndMergeSmallOnesIntoOther()
    {
        using TestFolder folder = new();
        // TestFolder is created first because the actions read their folders from the redirected
        // environment.
        CleanupActionBase[] actions =
        [
            new EmptyYarnCacheAction(), new DeleteCrashDumpsAction(), new EmptyUserTemporaryDirectoryAction(),
            new EmptyNpmCacheAction(), new DeleteTemporaryFilesAction(), new EmptyDirectXShaderCacheAction(),
            new EmptyPipCacheAction(), new DeleteBackupFilesAction(),
        ];

        // Groups follow the categories and captions are sorted inside each. The two categories
        // with one action each merge into "Other".
        Assert.Equal(
            [
                ("Temporary files" , new[] { "Delete backup files (*.bak, *.old)" , "Delete temporary files (*.tmp, *.temp)" , "Empty user temporary directory" }),
                ("Development" , new[] { "Empty npm cache (Node.js)" , "Empty pip cache (Python)" , "Empty Yarn cache" }),
                ("Other" , new[] { "Delete application crash dumps" , "Empty DirectX shader cache" }),
            ],
            CleanupGroups.Create( actions ).Select( group => (group.Title , group.Actions.Select( action => action.Caption ).ToArray()) ) );
    }

    [Fact]
    public void ASingleSmallCategoryKeepsItsOwnGroup()
    {
        using TestFolder folder = new();

        // Only one small category exists here, so it keeps its own title, "Windows", instead of
        // becoming "Other".
        Assert.Equal(
            [ "Temporary files" , "Windows" ],
            CleanupGroups.Create( [ new DeleteBackupFilesAction(), new DeleteTemporaryFilesAction(), new EmptyUserTemporaryDirectoryAction(), new EmptyDirectXShaderCacheAction() ] )
                         .Select( group => group.Title ) );
    }
}
