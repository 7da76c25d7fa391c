/*
 * Holds the settings for one data source (its input state, analysis view, column settings and item
 * settings) and moves them to and from XML, either as an element or as a whole file. Read and Save
 * hand each part its own child element, so each part object decides its own XML layout. LoadFile
 * and SaveFile wrap that same element in a document whose root carries a fixed name. Setting a
 * dataset reconciles the column settings with the dataset's fields. The display-name and directory
 * helpers build their text from the file selection held inside the data source state.
 */
using System.IO;
using System.Xml.Linq;
using Morph.CSContracts;
using Morph.CSContracts.Analysis;
using Morph.CSContracts.Util;
using Morph.FSContracts;

/// <summary>
/// Settings that determine how a data source is read and displayed:
/// the source itself, the analysis view, the column settings and the item settings,
/// persisted to and from XML.
/// </summary>
internal sealed class DataSourceSettings : IXmlPersistable {

    #region Constructors

    /// <summary>
    /// All part objects come from the field initializers, and only the setters replace them.
    /// </summary>
    public DataSourceSettings() {
    }

    /// <summary>
    /// Only stores the path and reads nothing from it; LoadFile does the reading.
    /// </summary>
    public DataSourceSettings(string path) : this() {
        SetFilePath(path);
    }

    #endregion
    #region Name

    public string GetName() => name;

    /// <summary>
    /// Private: the only caller is Read, which takes the value from an XML attribute.
    /// </summary>
    private void SetName(string e) {
        name = e;
    }

    #endregion
    #region DataSource

    public DataSourceState GetDataSource() => dataSource;

    public void SetDataSource(DataSourceState e) {
        dataSource = e;
    }

    #endregion
    #region AnalysisView

    public AnalysisView GetAnalysisView() => analysisView;

    public void SetAnalysisView(AnalysisView e) {
        analysisView = e;
    }

    #endregion
    #region ColumnSettings

    public ColumnSettings GetColumnSettings() => columnSettings;

    public void SetColumnSettings(ColumnSettings e) {
        columnSettings = e;
    }

    #endregion
    #region ItemSettings

    /// <summary>
    /// The item settings are held as an ExportRequest. Clone may store null here, and Save then
    /// leaves their element out.
    /// </summary>
    public ExportRequest GetItemSettings() => itemSettings;

    public void SetItemSettings(ExportRequest e) {
        itemSettings = e;
    }

    #endregion
    #region FilePath

    public string GetFilePath() => filePath;

    public void SetFilePath(string e) {
        filePath = e;
    }

    public bool HasFilePath() => !string.IsNullOrEmpty(GetFilePath());
    #endregion
    #region DatasetBacking

    public Dataset? GetDataset() => dataset;

    public void SetDataset(Dataset? value) {
        dataset = value;
        // Every new dataset, null included, reconciles the column settings at once; a null or
        // zero-width dataset clears them.
        SynchColumnSettings(dataset);
    }

    #endregion
    #region DataSourceSettings Methods

    /// <summary>
    /// Gets the file name, or the name of the selected input if there is no file path.
    /// </summary>
    public string GetDisplayName() {
        // Without a settings file path the name comes from the input selection; with one, only the
        // file-name part of that path is shown.
        if (string.IsNullOrEmpty(GetFilePath())) {
            return GetDisplayNameWithoutExtension();
        }
        return FileSystemUtil.SafeGetFileName(GetFilePath());
    }

    public string GetDisplayNameWithoutExtension() {
        // When HasFileInput() is false there is no file input, and a fixed resource text is returned
        // instead of a file name.
        if (GetDataSource().HasFileInput()) {
            // An empty selection gives an empty string, not the fixed text. Otherwise
            // Path.GetFileName keeps only what follows the last directory separator in the
            // selection's display name.
            if (!GetDataSource().GetFileInput().GetSelection().IsEmpty()) {
                return Path.GetFileName(GetDataSource().GetFileInput().GetSelection().GetDisplayName());
            }
            return string.Empty;
        }
        return ResourceNames.rn(1749347013);
    }

    /// <summary>
    /// Same branches as GetDisplayNameWithoutExtension, but the selection's extension-free name is
    /// returned unchanged.
    /// </summary>
    public string GetFileNameWithoutExtension() {
        if (GetDataSource().HasFileInput()) {
            if (!GetDataSource().GetFileInput().GetSelection().IsEmpty()) {
                return GetDataSource().GetFileInput().GetSelection().GetDisplayNameWithoutExtension();
            }
            return string.Empty;
        }
        return ResourceNames.rn(1749347013);
    }

    public string GetDirectoryPath() {
        if (GetDataSource().HasFileInput()) {
            // Every mode other than Single returns the stored folder. A single file gives the
            // folder part of its path, e.g. C:\data\a.csv gives C:\data. Without file input the
            // result is empty.
            if (GetDataSource().GetFileInput().GetSelection().GetSelectionMode() != SelectionMode.Single) {
                return GetDataSource().GetFileInput().GetSelection().FolderPath;
            }
            return Path.GetDirectoryName(GetDataSource().GetFileInput().GetSelection().GetSingleFilePath());
        }
        return string.Empty;
    }

    /// <summary>
    /// True only when the source has file input and that input is in Single mode.
    /// </summary>
    public bool IsSingleFile => GetDataSource().HasFileInput() && GetDataSource().GetFileInput().GetSelection().GetSelectionMode() == SelectionMode.Single;

    /// <summary>
    /// Reads the settings from an XElement.
    /// </summary>
    public void Read(XElement element) {
        // Save writes the assembly version into this same attribute, so after a save and load
        // GetName returns the version of the build that wrote the file.
        SetName(XmlUtil.GetXAttributeValue(element, ResourceNames.rn(1749347043)));

        // The data source child is always read. The three children below are optional, and when
        // one is absent the current object stays as it was.
        GetDataSource().Read(element.Element(ResourceNames.rn(1749347069)));

        if (element.Element(ResourceNames.rn(1749346830)) != null) {
            // Save passes the same true flag, so the view's read and write calls stay paired.
            GetAnalysisView().Read(element.Element(ResourceNames.rn(1749346830)), true);
        }
        if (element.Element(ResourceNames.rn(1749346845)) != null) {
            GetColumnSettings().Read(element.Element(ResourceNames.rn(1749346845)));
        }

        if (element.Element(ResourceNames.rn(1749346863)) != null) {
            GetItemSettings().Read(element.Element(ResourceNames.rn(1749346863)));
        }
    }

    /// <summary>
    /// Saves the settings to an XElement.
    /// </summary>
    public XElement Save(string elementName) {
        // The data source, analysis view and column settings are always written. The item settings
        // element is added only when that object is not null.
        var returnValue = new XElement(elementName,
                XmlUtil.CreateAttribute(ResourceNames.rn(1749347043), ProtectedAttributes.GetAssemblyVersion()),
                GetDataSource().Save(ResourceNames.rn(1749347069)),
                GetAnalysisView().Save(ResourceNames.rn(1749346830), true),
                GetColumnSettings().Save(ResourceNames.rn(1749346845)));

        if (GetItemSettings() != null) {
            returnValue.Add(GetItemSettings().Save(ResourceNames.rn(1749346863)));
        }
        return returnValue;
    }

    public void LoadFile(string path) {
        // A missing file returns quietly and leaves the current settings untouched; a file that is
        // not well-formed XML makes XDocument.Load throw.
        if (!File.Exists(path)) {
            return;
        }
        var doc = XDocument.Load(path);
        // A root element of another name is no settings file; it is refused and nothing is read.
        Read(doc.Element(ResourceNames.rn(1749346864)) ?? throw new InvalidDataException("The file " + path + " holds no settings."));
    }

    public void SaveFile(string e) {
        // Uses the root name LoadFile looks for, so a saved file loads back. XDocument.Save
        // overwrites any existing file at the path.
        var element = Save(ResourceNames.rn(1749346864));
        var doc = new XDocument(element);
        doc.Save(e);
    }

    public DataSourceSettings Clone() {
        // Each part is copied through its own Clone. The name, file path and dataset are not
        // copied, so the copy starts with an empty name and path and no dataset.
        var returnValue = new DataSourceSettings();
        returnValue.SetDataSource(GetDataSource().Clone());
        returnValue.SetAnalysisView(GetAnalysisView().Clone());
        returnValue.SetColumnSettings(GetColumnSettings().Clone());
        returnValue.SetItemSettings(GetItemSettings()?.Clone());
        return returnValue;
    }

    public bool IsSameSource(DataSourceSettings e) {
        // Compares only the file selections, through IsSameSelection; a null argument gives false.
        return (e!=null) && (IsSameSelection(e.GetDataSource().GetFileInput().GetSelection()));
    }

    public bool IsSameSelection(FileSelection e) {
        if (e == null) {
            return false;
        }
        var thisSettings = GetDataSource().GetFileInput().GetSelection();
        // Selections in different modes never match.
        var returnValue = (thisSettings.GetSelectionMode() == e.GetSelectionMode()); 
        if (returnValue) {
            if (thisSettings.GetSelectionMode() == SelectionMode.Single) {
                // Ordinal, case-sensitive string equality, so C:\A.csv and c:\a.csv count as
                // different.
                returnValue = thisSettings.GetSingleFilePath()==e.GetSingleFilePath();
            } else {
                // File names are compared as sets, so order is ignored. All five values must
                // agree, whichever of the two multiple modes is set.
                returnValue = (thisSettings.FolderPath== e.FolderPath
                         && CollectionUtil.AreSetsEqual(thisSettings.GetFileNames(), e.GetFileNames())
                         && thisSettings.GetSearchText() == e.GetSearchText()
                         && thisSettings.GetSearchExtension() == e.GetSearchExtension() 
                         && thisSettings.GetSearchMode() == e.GetSearchMode()); 
            }    
        }
        return returnValue;
    }
    #endregion
    #region SynchColumnSettings

    private void SynchColumnSettings(Dataset? e) {
        if (e != null && e.Width > 0) {
            // Walks backwards so that removing an entry does not shift the indices still to be
            // visited. Example: entries A,B,C against fields B,C,D: A is removed here, D is
            // appended below, giving B,C,D with B and C kept.
            for (int i = GetColumnSettings().Count - 1; i >= 0; i--) {
                if(e.FindField(GetColumnSettings()[i].Name) == null) {
                    GetColumnSettings().Remove(GetColumnSettings()[i]);
                }
            }

            // New fields are appended in field order after the surviving entries.
            for (int i = 0; i <= e.Fields.Length - 1; i++) {
                var fieldName = e.Fields[i].Name;
                if (GetColumnSettings().FindEntry(fieldName) == null) {
                    GetColumnSettings().Add(new FieldEntry(fieldName));
                }
            }
        } else {
            // A null dataset, or one of width zero or less, empties the column settings entirely.
            GetColumnSettings().Clear();
        }
    }

    #endregion
    #region Fields

    private Dataset? dataset;
    private string name = string.Empty;
    private DataSourceState dataSource = new DataSourceState();
    /// <summary>
    /// The layout mode is set explicitly to the enum's default value.
    /// </summary>
    private AnalysisView analysisView = new AnalysisView() { LayoutMode = default(AnalysisViewLayoutMode) };
    private ColumnSettings columnSettings = new ColumnSettings();

    /// <summary>
    /// Starts as an empty request, so Save writes this element unless null has been stored.
    /// </summary>
    private ExportRequest itemSettings = new ExportRequest();

    private string filePath = string.Empty;

    #endregion
}
