using System.Xml.Linq;
using Morph.CSContracts.Util;

namespace Morph.CSContracts {
    internal sealed class DelimitedExportOptions : ExportOptions {
        private string delimiter = ",";
        private bool headerRow = true;

        public string GetDelimiter() => delimiter;
        public void SetDelimiter(string e) => delimiter = e;

        public bool GetHeaderRow() => headerRow;
        public void SetHeaderRow(bool e) => headerRow = e;

        public override string GetFilter() => "Delimited text (*.csv;*.txt)|*.csv;*.txt|All files (*.*)|*.*";
        public override string GetDefaultExtension() => ".csv";

        /// <summary>
        /// A missing delimiter keeps the current one.
        /// </summary>
        public override void Read(XElement e) {
            delimiter = XmlUtil.GetXAttributeValue(e, "Delimiter", true, false) ?? delimiter;
            headerRow = XmlUtil.GetXAttributeBoolValue(e, "HeaderRow");
        }

        public override XElement Save(string name) =>
            new XElement(name, XmlUtil.CreateAttribute("Delimiter", delimiter), XmlUtil.CreateAttribute("HeaderRow", headerRow));

        public override ExportOptions Clone() => new DelimitedExportOptions { delimiter = delimiter, headerRow = headerRow };
    }
}
