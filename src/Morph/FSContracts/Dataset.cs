using System.Collections.Generic;
using System.Linq;

namespace Morph.FSContracts {
    /// <summary>
    /// Named fields and rows of text values, one value a field.
    /// </summary>
    internal sealed class Dataset : IDataset {

        public Dataset(IList<string> fieldNames) {
            Fields = fieldNames.Select(n => new Field(n)).ToArray();
        }

        public Field[] Fields { get; }

        public int Width => Fields.Length;

        public string[] FieldNames => Fields.Select(f => f.Name).ToArray();

        public IList<string[]> Rows { get; } = new List<string[]>();

        public void AddRow(string[] values) {
            Rows.Add(values);
        }

        /// <summary>
        /// Finds a field by its exact name; null when there is none.
        /// </summary>
        public Field FindField(string name) => Fields.FirstOrDefault(f => f.Name == name);
    }
}
