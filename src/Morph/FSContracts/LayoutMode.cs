namespace Morph.FSContracts {
    /// <summary>
    /// How the bars of several series share one index slot.
    /// </summary>
    internal enum LayoutMode
    {
        Grouped,
        Overlaid,
        Nested,
    }
}
