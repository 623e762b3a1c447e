namespace SystemCleanup.CleanupActions;

/// <summary>
/// This cleanup action deletes the Visual Studio build output (<c>bin</c> and <c>obj</c>, Debug and Release).
/// </summary>
public sealed class DeleteVisualStudioBuildOutputAction : FileMaskCleanupAction
{
    protected override void Initialize( out string caption , out IReadOnlyList<string> specification , out SmartFileProtection smartFileProtection )
    {
        caption = "Delete Visual Studio build output (bin, obj)";
        specification =
        [
            @"*\bin\Debug\*",
            @"*\bin\Release\*",
            @"*\obj\Debug\*",
            @"*\obj\Release\*",
        ];
        smartFileProtection = SmartFileProtection.LastWeek;
    }

    /// <summary>
    /// Checks if Visual Studio has been used by this user.
    /// </summary>
    public static bool IsAvailable()
        => Directory.Exists( Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) , "Microsoft" , "VisualStudio" ) );

    public override CleanupCategory Category
        => CleanupCategory.Development;
}
