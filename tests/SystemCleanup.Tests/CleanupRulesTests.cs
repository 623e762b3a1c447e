using SystemCleanup.CleanupActions;

namespace SystemCleanup.Tests;

public class CleanupRulesTests
{
    private const long Hour = 3600;

    [Theory]
    [InlineData( SystemCleanupConstants.FileProtectionNone , SmartFileProtection.LastWeek , 0 , 1 , true )]
    [InlineData( SystemCleanupConstants.FileProtectionUptime , SmartFileProtection.LastWeek , 3 , 2 , true )]
    [InlineData( SystemCleanupConstants.FileProtectionUptime , SmartFileProtection.LastWeek , 1 , 2 , false )]
    [InlineData( SystemCleanupConstants.FileProtectionWeek , SmartFileProtection.WindowsSession , 8 * 24 , 1 , true )]
    [InlineData( SystemCleanupConstants.FileProtectionWeek , SmartFileProtection.WindowsSession , 6 * 24 , 1 , false )]
    [InlineData( SystemCleanupConstants.FileProtectionSmart , SmartFileProtection.WindowsSession , 3 , 2 , true )]
    [InlineData( SystemCleanupConstants.FileProtectionSmart , SmartFileProtection.WindowsSession , 1 , 2 , false )]
    [InlineData( SystemCleanupConstants.FileProtectionSmart , SmartFileProtection.LastWeek , 6 * 24 , 1 , false )]
    [InlineData( SystemCleanupConstants.FileProtectionSmart , SmartFileProtection.LastWeek , 8 * 24 , 1 , true )]
    [InlineData( "smart" , SmartFileProtection.LastWeek , 1000 , 1 , false )]
    public void AFileIsOldEnoughForTheChosenProtection( string protection , SmartFileProtection smart , int hoursAgo , int upTimeHours , bool expected )
    {
        DateTime now = new( 2026 , 12 , 13 , 12 , 0 , 0 );

        Assert.Equal( expected , CleanupRules.IsOldEnough( protection , smart , now.AddHours( -hoursAgo ) , now , upTimeHours * Hour ) );
    }

    [Theory]
    [InlineData( SystemCleanupConstants.FileProtectionNone , 5 * Hour , 0 )]
    [InlineData( SystemCleanupConstants.FileProtectionUptime , 5 * Hour , 5 * Hour )]
    [InlineData( SystemCleanupConstants.FileProtectionWeek , 5 * Hour , 7 * 24 * Hour )]
    [InlineData( SystemCleanupConstants.FileProtectionSmart , 5 * Hour , 5 * Hour )]
    [InlineData( SystemCleanupConstants.FileProtectionSmart , 9 * 24 * Hour , 7 * 24 * Hour )]
    [InlineData( "" , 5 * Hour , 0 )]
    public void TheScanSkipsWhatEveryActionProtects( string protection , long upTimeSeconds , long expected )
    {
        Assert.Equal( expected , CleanupRules.GetDelayLastAccessSeconds( protection , upTimeSeconds ) );
    }

    [Fact]
    public void GlobalMasksMatchNothingInProtectedDirectoriesWhileSpecificMasksDo()
    {
        string protectedDirectory = CleanupRules.ProtectedDirectories[0];
        MaskAction action = new( Path.Combine( protectedDirectory , "app" , "*" ) );

        Assert.False( action.CheckFile( Path.Combine( protectedDirectory , "other" , "a.tmp" ) , SystemCleanupConstants.FileProtectionNone ) );
        Assert.True( action.CheckFile( Path.Combine( protectedDirectory , "app" , "a.tmp" ) , SystemCleanupConstants.FileProtectionNone ) );
        Assert.True( action.CheckFile( Path.Combine( protectedDirectory + "x" , "a.tmp" ) , SystemCleanupConstants.FileProtectionNone ) );
        Assert.True( CleanupRules.IsInProtectedDirectory( "/a/b/f" , [ "/a/" ] ) );
        Assert.False( CleanupRules.IsInProtectedDirectory( "/ab/x" , [ "/a" ] ) );
    }

    [Theory]
    [InlineData( "/d/$Recycle.Bin/S-1-5/a.tmp" )]
    [InlineData( "/d/recycler/a.tmp" )]
    [InlineData( "/d/RECYCLED/a.tmp" )]
    [InlineData( @"C:\Users\u\AppData\Roaming\Microsoft\Office\Data\opa12.bak" )]
    [InlineData( @"C:\Users\u\AppData\Roaming\Microsoft\Office\Data\data.bak" )]
    [InlineData( @"C:\Setup\INSTALL.LOG" )]
    public void RecycleBinAndIgnoredFilesAreNeverMatched( string fileName )
    {
        CleanupActionList list = new();
        MaskAction action = new( "*" );
        list.AddCleanupAction( action , true );

        Assert.False( list.CheckFile( fileName , SystemCleanupConstants.FileProtectionNone ) );
        Assert.Empty( action.FileList );
    }

    [Theory]
    [InlineData( "/tmp/u/x" , true )]
    [InlineData( "/tmp/u" , false )]
    [InlineData( "/tmp/ux" , false )]
    [InlineData( "/win/Temp/x/y" , true )]
    [InlineData( "/win/Temp" , false )]
    [InlineData( "/win/x" , false )]
    public void TemporaryDirectoriesLieBelowTheTempDirectories( string directory , bool expected )
    {
        Assert.Equal( expected , CleanupRules.IsTemporaryDirectory( directory , "/win/" , "/tmp/u/" ) );
    }

    [Fact]
    public void AnActionRunsWhenItAppliesAndHasTheRightsItNeeds()
    {
        DeleteTemporaryFilesAction user = new();
        EmptyWindowsTemporaryDirectoryAction administrator = new();
        DeleteBackupFilesAction notApplicable = new() { IsApplicable = false };

        Assert.True( CleanupRules.CanExecute( user , isAdministrator: false ) );
        Assert.False( CleanupRules.CanExecute( administrator , isAdministrator: false ) );
        Assert.True( CleanupRules.CanExecute( administrator , isAdministrator: true ) );
        Assert.False( CleanupRules.CanExecute( notApplicable , isAdministrator: true ) );
    }

    [Fact]
    public void TheScanSkipsTheSystemDirectories()
    {
        Assert.Equal(
            [ "/win/WinSxS" , "/win/Installer" , "/win/assembly" , "/win/System32" , "/win/SysWOW64" , "/d/System Volume Information" , "/e/System Volume Information" ],
            CleanupRules.GetSkippedDirectories( "/win/" , [ "/d/" , "/e/" ] ) );
    }

    /// <summary>
    /// A file-mask action with a global mask and the given one.
    /// </summary>
    private sealed class MaskAction( string mask ) : FileMaskCleanupAction
    {
        protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
        {
            caption = "Masks";
            specification = [ "*.tmp" , mask ];
            smartFileProtection = SmartFileProtection.LastWeek;
        }

        public override CleanupCategory Category
            => CleanupCategory.TemporaryFiles;
    }
}
