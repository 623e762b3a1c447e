using System;
using System.IO;

namespace SystemCleanup.CleanupActions;

/// <summary>Base for browser cache cleanup actions.</summary>
public abstract class BrowserCacheAction : FileMaskCleanupAction
{
    protected static string LocalAppData => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

    /// <summary>Cache masks of a Chromium style user data directory.</summary>
    protected static string[] ChromiumCacheMasks(string userDataDirectory) =>
    [
        Path.Combine(userDataDirectory, "*", "Cache", "Cache_Data", "*"),
        Path.Combine(userDataDirectory, "*", "Code Cache", "*"),
        Path.Combine(userDataDirectory, "*", "GPUCache", "*"),
    ];

    public override CleanupCategory Category => CleanupCategory.Browsers;
}
