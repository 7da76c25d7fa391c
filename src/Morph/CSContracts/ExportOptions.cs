using System.Xml.Linq;

namespace Morph.CSContracts {
    /// <summary>
    /// The options of one export format, with the file filter and default extension (with its dot)
    /// of that format's files.
    /// </summary>
    internal abstract class ExportOptions : IXmlPersistable {
        public abstract string GetFilter();
        public abstract string GetDefaultExtension();
        public abstract void Read(XElement e);
        public abstract XElement Save(string name);
        public abstract ExportOptions Clone();
    }
}
