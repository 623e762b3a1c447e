using Ixsavik.Shared;
using SystemCleanup.CleanupActions;

namespace SystemCleanup.Tests;

public class SettingsTests
{
    [Fact]
    public void SettingsRoundTripThroughJson()
    {
        using TestFolder folder = new();
        // The "settings" folder does not exist yet, so Save must create it.
        string fileName = Path.Combine( folder.Root , "settings" , "SystemCleanup.json" );
        SystemCleanupSettings settings = new() { UpdateCheckFrequency = UpdateCheckFrequency.Monthly };
        settings.Options.FileProtection = SystemCleanupConstants.FileProtectionWeek;
        settings.Options.ReadDirCountLocal = "1234";
        settings.SetCleanupItemEnabled( "Empty Yarn cache" , false );
        settings.ExcludeDirectories.Add( new ExcludeDirectorySetting { Name = @"D:\Data" } );

        settings.Save( fileName );
        SystemCleanupSettings loaded = SystemCleanupSettings.Load( fileName );

        // The enum is written by name, not by number.
        Assert.Contains( "\"Monthly\"" , File.ReadAllText( fileName ) );
        Assert.Equal( UpdateCheckFrequency.Monthly , loaded.UpdateCheckFrequency );
        Assert.Equal( SystemCleanupConstants.FileProtectionWeek , loaded.Options.FileProtection );
        Assert.Equal( "1234" , loaded.Options.ReadDirCountLocal );
        Assert.False( loaded.GetCleanupItemEnabled( "Empty Yarn cache" , true ) );
        Assert.Equal( @"D:\Data" , Assert.Single( loaded.ExcludeDirectories ).Name );
    }

    [Fact]
    public void OldXmlSettingsAreMigratedOnceAndThenDeleted()
    {
        using TestFolder folder = new();
        string oldFile = Path.Combine( LegacySettingsMigration.OldRoamingRoot , "SystemCleanup" , "SystemCleanup.xml" );
        Directory.CreateDirectory( Path.GetDirectoryName( oldFile )! );
        // Only the old XML file exists, so Load without a file name migrates it.
        File.WriteAllText( oldFile , """
            <?xml version="1.0"?>
            <SystemCleanupSettings>
              <Options FileProtection="Uptime" ScanDrives="All" ReadDirCountLocal="" ReadDirCountAll="77" />
              <CleanupItems><CleanupItem Name="Empty Yarn cache" Enabled="0" /></CleanupItems>
              <ExcludeDirectories><ExcludeDirectory Name="D:\Data" /></ExcludeDirectories>
            </SystemCleanupSettings>
            """ );

        SystemCleanupSettings migrated = SystemCleanupSettings.Load();

        Assert.Equal( "All" , migrated.Options.ScanDrives );
        Assert.Equal( "77" , migrated.Options.ReadDirCountAll );
        Assert.False( migrated.GetCleanupItemEnabled( "Empty Yarn cache" , true ) );
        Assert.Equal( @"D:\Data" , Assert.Single( migrated.ExcludeDirectories ).Name );
        // The whole old folder is removed, so the migration cannot run a second time.
        Assert.False( Directory.Exists( Path.GetDirectoryName( oldFile ) ) );
        // The migrated result was saved to SettingsFile; reading that file directly shows
        // FileProtection carried over.
        Assert.Equal( "Uptime" , SystemCleanupSettings.Load( SystemCleanupSettings.SettingsFile ).Options.FileProtection );
    }

    [Fact]
    public void AStoredChoiceWinsOverTheDefaultUnlessItCannotBeRead()
    {
        SystemCleanupSettings settings = new();
        // Enabled is kept as text, so it may hold values that do not parse.
        settings.CleanupItems.Add( new CleanupItemSetting { Name = "Stored" , Enabled = "False" } );
        settings.CleanupItems.Add( new CleanupItemSetting { Name = "Unparsable" , Enabled = "maybe" } );

        Assert.False( settings.GetCleanupItemEnabled( "Stored" , true ) );
        // A name with no stored entry gives the default passed in.
        Assert.False( settings.GetCleanupItemEnabled( "Unknown" , false ) );
        // An unreadable value gives true, not the default of false.
        Assert.True( settings.GetCleanupItemEnabled( "Unparsable" , false ) );
    }

    [Fact]
    public void RenamedCaptionsKeepTheirChoiceUnlessTheNewCaptionHasOne()
    {
        SystemCleanupSettings settings = new();
        settings.SetCleanupItemEnabled( "Clear Mozilla Firefox cache" , false );
        settings.SetCleanupItemEnabled( "Clear Internet Explorer cache" , false );
        settings.SetCleanupItemEnabled( "Empty Internet Explorer (WinINet) cache" , true );

        // The old Firefox caption moves to its new name with its choice. The old Internet Explorer
        // caption is dropped, because the new caption already holds True.
        settings.RenameCleanupItems( CleanupActionCatalog.RenamedCaptions );

        Assert.Equal(
            [ ("Empty Internet Explorer (WinINet) cache" , "True") , ("Empty Mozilla Firefox cache" , "False") ],
            settings.CleanupItems.Select( item => (item.Name , item.Enabled) ).OrderBy( item => item.Name ) );
    }

    [Fact]
    public void UnknownOptionsFallBackToTheDefaults()
    {
        SystemCleanupSettings settings = new();
        settings.Options.FileProtection = "Month";
        settings.Options.ScanDrives = "Network";

        // Values outside the known ones are replaced: FileProtection by Smart, ScanDrives by
        // Local.
        settings.ApplyDefaults();

        Assert.Equal( SystemCleanupConstants.FileProtectionSmart , settings.Options.FileProtection );
        Assert.Equal( SystemCleanupConstants.ScanDrivesLocal , settings.Options.ScanDrives );
    }
}
