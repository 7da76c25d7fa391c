using System.Xml.Linq;

namespace Morph.CSContracts {
    internal interface IXmlPersistable {
        void Read(XElement e);
        XElement Save(string name);
    }
}
