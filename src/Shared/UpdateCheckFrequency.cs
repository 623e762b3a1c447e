namespace Ixsavik.Shared;

/// <summary>
/// How often the program asks the update server for a newer version at startup.
/// </summary>
public enum UpdateCheckFrequency
{
    Daily,
    Weekly,
    Monthly,
    Never,
}
