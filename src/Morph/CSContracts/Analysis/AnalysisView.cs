using System.Xml.Linq;
using Morph.CSContracts.Util;

namespace Morph.CSContracts.Analysis {
    /// <summary>
    /// How the analyses of a data source are laid out.
    /// </summary>
    internal sealed class AnalysisView {

        public AnalysisViewLayoutMode LayoutMode { get; set; }

        /// <summary>
        /// Without includeLayout the layout mode is left as it is.
        /// </summary>
        public void Read(XElement e, bool includeLayout) {
            if (includeLayout) {
                LayoutMode = XmlUtil.GetXAttributeEnumValue(e, LayoutAttribute, default(AnalysisViewLayoutMode));
            }
        }

        public XElement Save(string e, bool includeLayout) {
            var returnValue = new XElement(e);
            if (includeLayout) {
                returnValue.Add(XmlUtil.CreateAttribute(LayoutAttribute, LayoutMode));
            }
            return returnValue;
        }

        public AnalysisView Clone() => new AnalysisView { LayoutMode = LayoutMode };

        private const string LayoutAttribute = "Layout";
    }
}
