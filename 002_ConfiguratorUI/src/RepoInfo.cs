namespace ConfiguratorUI
{
    /// <summary>
    /// The header shows the release that ExtractVersion reads from this address ("R" and digits).
    /// </summary>
    public static class RepoInfo
    {
        public const string RepoURL = "https://git.cnc-vendor.example/cnc-pc-programs/releases/R1";
    }
}
