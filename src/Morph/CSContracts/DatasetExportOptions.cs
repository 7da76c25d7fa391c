using System.Xml.Linq;
using Morph.CSContracts.Util;

namespace Morph.CSContracts {
    internal sealed class DatasetExportOptions : ExportOptions {
        private bool indented = true;

        /// <summary>
        /// Whether the dataset file is written with indented lines.
        /// </summary>
        public bool GetIndented() => indented;
        public void SetIndented(bool e) => indented = e;

        public override string GetFilter() => "Dataset (*.dset)|*.dset|All files (*.*)|*.*";
        public override string GetDefaultExtension() => ".dset";

        public override void Read(XElement e) => indented = XmlUtil.GetXAttributeBoolValue(e, "Indented");

        public override XElement Save(string name) => new XElement(name, XmlUtil.CreateAttribute("Indented", indented));

        public override ExportOptions Clone() => new DatasetExportOptions { indented = indented };
    }
}
