using System.Xml.Linq;
using Morph.CSContracts;

/// <summary>
/// A data source that reads files, as its FileSelection describes them.
/// </summary>
internal sealed class FileInput : IXmlPersistable {

    public FileSelection GetSelection() => selection;

    /// <summary>
    /// A null element leaves the default selection.
    /// </summary>
    public void Read(XElement e) {
        selection = new FileSelection();
        if (e != null) {
            selection.Read(e);
        }
    }

    public XElement Save(string e) => GetSelection().Save(e);

    public FileInput Clone() => new FileInput { selection = GetSelection().Clone() };

    private FileSelection selection = new FileSelection();
}
