namespace Morph.CSContracts.Actions {
    /// <summary>
    /// An action that works on input files.
    /// </summary>
    internal abstract class ActionBase {
    }
}
