using System.Xml.Linq;
using Morph.CSContracts;
using Morph.CSContracts.Util;

/// <summary>
/// What an export writes: the format, the target path, the options of each format and the
/// fields, either all of them or the listed ones.
/// </summary>
internal sealed class ExportRequest : IXmlPersistable {

    #region Properties

    public ExportFormat GetFormat() => format;
    public void SetFormat(ExportFormat e) => format = e;

    public string GetPath() => path;
    public void SetPath(string e) => path = e;

    public DelimitedExportOptions GetDelimitedOptions() => delimitedOptions;

    public DatasetExportOptions GetDatasetOptions() => datasetOptions;

    public bool GetAllFields() => allFields;
    public void SetAllFields(bool e) => allFields = e;

    public StringCollection GetFields() => fields;
    public void SetFields(StringCollection e) => fields = e;

    #endregion
    #region Methods

    public void Read(XElement e) {
        SetFormat(XmlUtil.GetXAttributeEnumValue(e, "Format", ExportFormat.DelimitedText));
        SetPath(XmlUtil.GetXAttributeValue(e, "Path"));
        SetAllFields(XmlUtil.GetXAttributeBoolValue(e, "AllFields"));
        GetFields().Read(e.Element("Fields"));
        delimitedOptions.Read(e.Element("Delimited"));
        datasetOptions.Read(e.Element("Dataset"));
    }

    public XElement Save(string e) {
        return new XElement(e,
                XmlUtil.CreateAttribute("Format", GetFormat()),
                XmlUtil.CreateAttribute("Path", GetPath()),
                XmlUtil.CreateAttribute("AllFields", GetAllFields()),
                GetFields().Save("Fields"),
                delimitedOptions.Save("Delimited"),
                datasetOptions.Save("Dataset"));
    }

    public ExportRequest Clone() {
        return new ExportRequest {
            format = format,
            path = path,
            allFields = allFields,
            fields = fields.Clone(),
            delimitedOptions = (DelimitedExportOptions)delimitedOptions.Clone(),
            datasetOptions = (DatasetExportOptions)datasetOptions.Clone()
        };
    }

    #endregion
    #region Fields

    private ExportFormat format;
    private string path = string.Empty;
    private bool allFields = true;
    private StringCollection fields = new StringCollection();
    private DelimitedExportOptions delimitedOptions = new DelimitedExportOptions();
    private DatasetExportOptions datasetOptions = new DatasetExportOptions();

    #endregion
}
