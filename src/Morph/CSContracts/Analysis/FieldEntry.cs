namespace Morph.CSContracts.Analysis {
    /// <summary>
    /// The settings of one column, named after its field.
    /// </summary>
    internal sealed class FieldEntry {

        public FieldEntry(string name) {
            Name = name;
        }

        public string Name { get; }
    }
}
