using SystemCleanup.CleanupActions;

namespace SystemCleanup.Tests;

public class InfoLinesTests
{
    [Fact]
    public void TheFirstInfoLineCountsTheFilesFound()
    {
        DeleteTemporaryFilesAction action = new();
        Assert.Equal( "No files found." , action.FirstInfoLine );

        // The path need not exist, because matching and counting go by the name alone.
        action.CheckFile( "/nowhere/a.tmp" , SystemCleanupConstants.FileProtectionNone );
        Assert.Equal( "One file found." , action.FirstInfoLine );

        action.CheckFile( "/nowhere/b.tmp" , SystemCleanupConstants.FileProtectionNone );
        action.CheckFile( "/nowhere/c.temp" , SystemCleanupConstants.FileProtectionNone );
        Assert.Equal( "3 files found." , action.FirstInfoLine );
    }

    /// <summary>
    /// "(smart)" shows each action's own smart protection: session for temporary files, last week
    /// for backups. An unknown value gives an empty line.
    /// </summary>
    [Theory]
    [InlineData( SystemCleanupConstants.FileProtectionNone , "File protection: None" , "File protection: None" )]
    [InlineData( SystemCleanupConstants.FileProtectionUptime , "File protection: Windows session" , "File protection: Windows session" )]
    [InlineData( SystemCleanupConstants.FileProtectionWeek , "File protection: Last week" , "File protection: Last week" )]
    [InlineData( SystemCleanupConstants.FileProtectionSmart , "File protection: Windows session (smart)" , "File protection: Last week (smart)" )]
    [InlineData( "Unknown" , "" , "" )]
    public void TheSecondInfoLineShowsTheProtection( string protection , string windowsSessionLine , string lastWeekLine )
    {
        Assert.Equal( windowsSessionLine , new DeleteTemporaryFilesAction { FileProtection = protection }.SecondInfoLine );
        Assert.Equal( lastWeekLine , new DeleteBackupFilesAction { FileProtection = protection }.SecondInfoLine );
    }

    [Fact]
    public void TheSecondInfoLineNeedsAProtection()
    {
        // Without a FileProtection the line cannot be built, so reading it throws.
        Assert.Throws<InvalidOperationException>( () => new DeleteTemporaryFilesAction().SecondInfoLine );
    }
}
