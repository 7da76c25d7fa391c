using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Morph.CSContracts {
    /// <summary>
    /// A list of strings saved as one child element per entry.
    /// </summary>
    internal sealed class StringCollection : List<string>, IXmlPersistable {
        private const string ItemName = "Item";

        public StringCollection() {
        }

        public StringCollection(IEnumerable<string> items) : base(items) {
        }

        /// <summary>
        /// Replaces the entries with those of the element; null leaves the list empty.
        /// </summary>
        public void Read(XElement e) {
            Clear();
            if (e != null) {
                AddRange(e.Elements(ItemName).Select(x => x.Value));
            }
        }

        public XElement Save(string name) => new XElement(name, this.Select(x => new XElement(ItemName, x)));

        public StringCollection Clone() => new StringCollection(this);
    }
}
