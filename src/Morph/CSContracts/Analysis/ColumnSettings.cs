using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Morph.CSContracts.Util;

namespace Morph.CSContracts.Analysis {
    /// <summary>
    /// The columns of a dataset in display order.
    /// </summary>
    internal sealed class ColumnSettings : Collection<FieldEntry>, IXmlPersistable {

        /// <summary>
        /// Finds the entry of a field by its exact name; null when there is none.
        /// </summary>
        public FieldEntry FindEntry(string name) => this.FirstOrDefault(f => f.Name == name);

        public ColumnSettings Clone() {
            var returnValue = new ColumnSettings();
            foreach (var entry in this) {
                returnValue.Add(new FieldEntry(entry.Name));
            }
            return returnValue;
        }

        public void Read(XElement e) {
            Clear();
            foreach (var fieldElement in e.Elements(FieldElement)) {
                Add(new FieldEntry(XmlUtil.GetXAttributeValue(fieldElement, NameAttribute)));
            }
        }

        public XElement Save(string e) {
            return new XElement(e, this.Select(f => new XElement(FieldElement, XmlUtil.CreateAttribute(NameAttribute, f.Name))));
        }

        private const string FieldElement = "Field";
        private const string NameAttribute = "Name";
    }
}
