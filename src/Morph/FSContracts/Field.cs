namespace Morph.FSContracts {
    /// <summary>
    /// A column of a dataset.
    /// </summary>
    internal sealed class Field {

        public Field(string name) {
            Name = name;
        }

        public string Name { get; }
    }
}
