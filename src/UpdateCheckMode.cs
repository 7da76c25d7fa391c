/// <summary>
/// Update check policies: automatic bug fixes, automatic new versions, or manual.
/// </summary>
internal enum UpdateCheckMode {
    AutoBugFixes,
    AutoNewVersions,
    Manual,
}
