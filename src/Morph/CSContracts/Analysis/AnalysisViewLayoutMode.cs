namespace Morph.CSContracts.Analysis {
    /// <summary>
    /// Tabbed comes first, so a default value of this type shows one analysis at a time.
    /// </summary>
    internal enum AnalysisViewLayoutMode {
        Tabbed,
        TiledHorizontally,
        TiledVertically,
    }
}
