/// <summary>
/// Selection modes: one item, multiple by selecting, or multiple by searching.
/// </summary>
internal enum SelectionMode {
    Single,
    MultipleSelect,
    MultipleSearch,
}
