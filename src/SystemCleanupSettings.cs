/*
 * Holds the persisted settings: scan options, per-action enabled flags stored as strings, exclude
 * directories, update frequency and last update check time. Load gives the shared migration helper
 * the JSON path, a reader for the old XML file and a callback that deletes that file. The Xml
 * attributes describe the old XML layout that ReadOldXml reads. ApplyDefaults replaces option
 * strings it does not recognize. The enabled flags are looked up and written by exact,
 * case-sensitive name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using System.Xml;
using System.Xml.Serialization;
using Ixsavik.Shared;

namespace SystemCleanup;

[XmlRoot("SystemCleanupSettings")]
public sealed class SystemCleanupSettings
{
    public DateTime? LastUpdateCheck { get; set; }

    public static string SettingsFile => JsonSettingsFile.DefaultPath("SystemCleanup");

    public static SystemCleanupSettings Load()
    {
        // Deleting the old file is passed as a callback, so the helper decides whether and when it
        // happens.
        return LegacySettingsMigration.Load(SettingsFile, ReadOldSettings, () => LegacySettingsMigration.DeleteOldFile(OldSettingsFile));
    }

    public static SystemCleanupSettings Load(string fileName) => JsonSettingsFile.Load<SystemCleanupSettings>(fileName);

    public void Save() => Save(SettingsFile);

    public void Save(string fileName) => JsonSettingsFile.Save(fileName, this);

    private static string OldSettingsFile => Path.Combine(LegacySettingsMigration.OldRoamingRoot, "SystemCleanup", "SystemCleanup.xml");

    /// <summary>
    /// Returns null when no old file exists, so that case is distinct from a file that was read.
    /// </summary>
    private static SystemCleanupSettings? ReadOldSettings() => File.Exists(OldSettingsFile) ? ReadOldXml(OldSettingsFile) : null;

    internal static SystemCleanupSettings ReadOldXml(string fileName)
    {
        using FileStream reader = File.OpenRead(fileName);
        XmlSerializer xmlSerializer = new(typeof(SystemCleanupSettings));
        // Deserialize may return null. In that case defaults are used.
        return (SystemCleanupSettings?)xmlSerializer.Deserialize(reader) ?? new SystemCleanupSettings();
    }

    [XmlElement("Options")]
    public SystemCleanupOptions Options { get; set; } = new SystemCleanupOptions();

    [XmlArray("CleanupItems")]
    [XmlArrayItem("CleanupItem")]
    public List<CleanupItemSetting> CleanupItems { get; set; } = [];

    [XmlArray("ExcludeDirectories")]
    [XmlArrayItem("ExcludeDirectory")]
    public List<ExcludeDirectorySetting> ExcludeDirectories { get; set; } = [];

    /// <summary>
    /// Stores the enum by its name in JSON, not by its number.
    /// </summary>
    [JsonConverter(typeof(JsonStringEnumConverter<UpdateCheckFrequency>))]
    public UpdateCheckFrequency UpdateCheckFrequency { get; set; } = UpdateCheckFrequency.Weekly;

    public void ApplyDefaults()
    {
        // Recognized values stay, anything unknown falls back to the default.
        if (Options.FileProtection is not (SystemCleanupConstants.FileProtectionNone or SystemCleanupConstants.FileProtectionUptime
            or SystemCleanupConstants.FileProtectionWeek or SystemCleanupConstants.FileProtectionSmart))
        {
            Options.FileProtection = SystemCleanupConstants.FileProtectionSmart;
        }

        if (Options.ScanDrives is not (SystemCleanupConstants.ScanDrivesLocal or SystemCleanupConstants.ScanDrivesAll))
        {
            Options.ScanDrives = SystemCleanupConstants.ScanDrivesLocal;
        }
    }

    /// <summary>
    /// Only the first entry with the name counts. With no entry at all, the caller's default
    /// applies.
    /// </summary>
    public bool GetCleanupItemEnabled(string cleanupItemName, bool defaultEnabled)
    {
        foreach (CleanupItemSetting cleanupItem in CleanupItems)
        {
            if (cleanupItem.Name == cleanupItemName)
            {
                // An unparsable value counts as enabled.
                return StrToBoolDef(cleanupItem.Enabled, true);
            }
        }

        return defaultEnabled;
    }

    internal static bool StrToBoolDef(string value, bool defaultValue)
    {
        // Trim lets " true " parse, and bool.TryParse ignores case. Numbers use the invariant
        // culture: "0" gives false, "1" and "0.5" give true, while "0,5" and "" give the default.
        if (bool.TryParse(value.Trim(), out bool b))
        {
            return b;
        }

        if (double.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
        {
            return d != 0;
        }

        return defaultValue;
    }

    public void SetCleanupItemEnabled(string cleanupItemName, bool cleanupItemEnabled)
    {
        foreach (CleanupItemSetting cleanupItem in CleanupItems)
        {
            if (cleanupItem.Name == cleanupItemName)
            {
                // Writes "True" or "False", which StrToBoolDef reads back through bool.TryParse.
                cleanupItem.Enabled = cleanupItemEnabled.ToString();
                return;
            }
        }

        CleanupItems.Add(new CleanupItemSetting
        {
            Name = cleanupItemName,
            Enabled = cleanupItemEnabled.ToString()
        });
    }

    /// <summary>
    /// Carries the checked state over when a cleanup action is renamed. If the new name already
    /// has a setting, that setting wins and the old one is dropped.
    /// </summary>
    public void RenameCleanupItems(IReadOnlyDictionary<string, string> oldToNew)
    {
        foreach ((string oldName, string newName) in oldToNew)
        {
            // Only the first entry with the old name is moved.
            CleanupItemSetting? cleanupItem = CleanupItems.FirstOrDefault(item => item.Name == oldName);

            if (cleanupItem is null)
            {
                continue;
            }

            // The old entry is removed before the check, so it is dropped even when the new name
            // already exists. For example, {A: False, B: True} renamed A→B ends as {B: True}.
            CleanupItems.Remove(cleanupItem);

            if (CleanupItems.All(item => item.Name != newName))
            {
                CleanupItems.Add(new CleanupItemSetting { Name = newName, Enabled = cleanupItem.Enabled });
            }
        }
    }

    /// <summary>
    /// Items not in visibleItems keep their stored entries.
    /// </summary>
    public void UpdateCleanupItems(IEnumerable<(string Name, bool Enabled)> visibleItems)
    {
        foreach ((string name, bool enabled) in visibleItems)
        {
            SetCleanupItemEnabled(name, enabled);
        }
    }

    /// <summary>
    /// After this, GetCleanupItemEnabled returns each caller's defaultEnabled.
    /// </summary>
    public void ResetCleanupItems() => CleanupItems.Clear();
}

public sealed class SystemCleanupOptions
{
    [XmlAttribute("FileProtection")]
    public string FileProtection { get; set; } = SystemCleanupConstants.FileProtectionSmart;

    [XmlAttribute("ScanDrives")]
    public string ScanDrives { get; set; } = SystemCleanupConstants.ScanDrivesLocal;

    [XmlAttribute("ReadDirCountLocal")]
    public string ReadDirCountLocal { get; set; } = string.Empty;

    [XmlAttribute("ReadDirCountAll")]
    public string ReadDirCountAll { get; set; } = string.Empty;
}

public sealed class CleanupItemSetting
{
    [XmlAttribute("Name")]
    public string Name { get; set; } = string.Empty;

    [XmlAttribute("Enabled")]
    public string Enabled { get; set; } = string.Empty;
}

public sealed class ExcludeDirectorySetting
{
    [XmlAttribute("Name")]
    public string Name { get; set; } = string.Empty;
}
