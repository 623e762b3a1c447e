using System.Security.Principal;

namespace Ixsavik.Shared;

/// <summary>
/// Facts about the running system and process.
/// </summary>
public static class SystemUtilities
{
    /// <summary>
    /// Whether the process runs elevated, in the Administrators role.
    /// </summary>
    public static bool IsAdmin()
    {
        using WindowsIdentity identity = WindowsIdentity.GetCurrent();
        return new WindowsPrincipal( identity ).IsInRole( WindowsBuiltInRole.Administrator );
    }

    /// <summary>
    /// Seconds since the system started.
    /// </summary>
    public static long UpTimeSeconds()
        => Environment.TickCount64 / 1000;
}
