using System.Xml.Linq;
using Morph.CSContracts;

/// <summary>
/// Where the data of a DataSourceSettings comes from; the only source kind is file input.
/// </summary>
internal sealed class DataSourceState : IXmlPersistable {

    #region FileInput

    public bool HasFileInput() => GetFileInput() != null;

    public FileInput GetFileInput() => fileInput;

    #endregion
    #region Methods

    /// <summary>
    /// A null element resets the state to its defaults.
    /// </summary>
    public void Read(XElement e) {
        fileInput = new FileInput();
        if (e != null) {
            fileInput.Read(e.Element(FileInputElement));
        }
    }

    public XElement Save(string e) => new XElement(e, GetFileInput()?.Save(FileInputElement));

    public DataSourceState Clone() => new DataSourceState { fileInput = GetFileInput()?.Clone() };

    #endregion
    #region Fields

    private const string FileInputElement = "FileInput";

    private FileInput fileInput = new FileInput();

    #endregion
}
