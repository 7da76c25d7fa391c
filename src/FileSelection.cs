/*
 * Describes which files feed an input: one file path, a folder with a chosen list of names, or a
 * folder searched by plain text, wildcard or regular expression. The mode decides which fields
 * matter. Read and Save persist only the current mode's fields, while Clone copies all of them.
 * GetFilePaths and GetPrimaryPath turn the selection into concrete paths, and in search mode they
 * list the folder again on every call through GetMatchingFiles and FindFirstMatchingFile.
 * ToInputFileDefinition passes the same data to an action's input definition.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Morph.CSContracts;
using Morph.CSContracts.Actions;
using Morph.CSContracts.Util;

/// <summary>
/// Describes how data should be read into a Dataset,
/// and can deliver an appropriate InputFileDefinition.
/// </summary>
internal sealed class FileSelection : IXmlPersistable {

    #region Constructors

    public FileSelection() {
    }
    #endregion
    #region Mode
    public SelectionMode GetSelectionMode() => mode;
    public void SetSelectionMode(SelectionMode e) => mode = e;
    #endregion
    #region Single

    public string GetSingleFilePath() => singleFilename;
    public void SetSingleFilePath(string e) => singleFilename = e;

    #endregion
    #region Multiple
    public string FolderPath { get => folderPath;
                               set => folderPath = value; }

    /// <summary>
    /// Returns the stored collection itself, so changes a caller makes to it change this selection.
    /// </summary>
    public StringCollection GetFileNames() => fileNames;

    public void SetFileNames(StringCollection e) => fileNames = e;

    public MatchMode GetSearchMode() => searchMode;
    public void SetSearchMode(MatchMode e) => searchMode = e;

    public string GetSearchText() => searchString;
    public void SetSearchText(string e) => searchString = e;

    public string GetSearchExtension() => searchExtension;
    public void SetSearchExtension(string e) => searchExtension = e;

    public bool GetIncludeFilePaths() => includeFilePaths;
    public void SetIncludeFilePaths(bool e) => includeFilePaths = e;
    #endregion

    #region Methods

    public void Read(XElement e) {
        // A missing mode attribute falls back to Single. A mode that is neither Single nor one of
        // the two multiple modes reads nothing more.
        SetSelectionMode(XmlUtil.GetXAttributeEnumValue<SelectionMode>(e, ResourceNames.rn(1749347421), SelectionMode.Single));
        if (GetSelectionMode() == SelectionMode.Single) {
            SetSingleFilePath(XmlUtil.GetXAttributeValue(e, ResourceNames.rn(1749347557)));
        } else if (HelperUtil.IsOneOf(GetSelectionMode(), SelectionMode.MultipleSelect, SelectionMode.MultipleSearch)) {
            FolderPath = XmlUtil.GetXAttributeValue(e, ResourceNames.rn(1749347432));
            SetIncludeFilePaths(XmlUtil.GetXAttributeBoolValue(e, ResourceNames.rn(1749347449)));

            if (GetSelectionMode() == SelectionMode.MultipleSelect) {
                // The names are read into the existing collection rather than replacing it.
                GetFileNames().Read(e.Element(ResourceNames.rn(1749347712)));
            } else {
                SetSearchText(XmlUtil.GetXAttributeValue(e, ResourceNames.rn(1749347728)));
                SetSearchExtension(XmlUtil.GetXAttributeValue(e, ResourceNames.rn(1749347751)));
                // The search mode falls back to plain text when its attribute is absent.
                SetSearchMode(XmlUtil.GetXAttributeEnumValue<MatchMode>(e, ResourceNames.rn(1749347785), MatchMode.PlainText));
            }
        }
    }

    public XElement Save(string e) {
        var returnValue = new XElement (e, 
                    XmlUtil.CreateAttribute(ResourceNames.rn(1749347421), GetSelectionMode()));
        // Writes only the attributes the current mode uses, mirroring Read, so the other modes'
        // fields do not survive a save and load.
        if (GetSelectionMode()==SelectionMode.Single) {
            returnValue.Add(XmlUtil.CreateAttribute(ResourceNames.rn(1749347557), GetSingleFilePath()));
        } else if (HelperUtil.IsOneOf(GetSelectionMode(), SelectionMode.MultipleSelect, SelectionMode.MultipleSearch)) {
            returnValue.Add(
                XmlUtil.CreateAttribute(ResourceNames.rn(1749347432), FolderPath),
                XmlUtil.CreateAttribute(ResourceNames.rn(1749347449), GetIncludeFilePaths()));
            if (GetSelectionMode() == SelectionMode.MultipleSelect) {
                returnValue.Add(GetFileNames().Save(ResourceNames.rn(1749347712)));
            } else {
                returnValue.Add(
                    XmlUtil.CreateAttribute(ResourceNames.rn(1749347728), GetSearchText()),
                    XmlUtil.CreateAttribute(ResourceNames.rn(1749347751), GetSearchExtension()),
                    XmlUtil.CreateAttribute(ResourceNames.rn(1749347785), GetSearchMode()));

            }
        }
        return returnValue;
    }

    /// <summary>
    /// Copies every field, including ones the current mode ignores, and gives the copy its own
    /// cloned name collection.
    /// </summary>
    public FileSelection Clone() {
        var returnValue = new FileSelection();
        returnValue.SetSelectionMode(GetSelectionMode());

        returnValue.SetSingleFilePath(GetSingleFilePath());
        
        returnValue.FolderPath = FolderPath;
        returnValue.SetFileNames(GetFileNames().Clone());
        returnValue.SetSearchText(GetSearchText());
        returnValue.SetSearchExtension(GetSearchExtension());
        returnValue.SetSearchMode(GetSearchMode());
        returnValue.SetIncludeFilePaths(GetIncludeFilePaths());
        return returnValue;
    }

    public bool HasPrimaryPath() => !string.IsNullOrEmpty(GetPrimaryPath());

    public bool IsEmpty() {
        // In MultipleSearch mode IsMultipleEmpty is false, so a search selection never counts as
        // empty, even with no folder or no matches.
        if (GetSelectionMode() == SelectionMode.Single) {
            return IsSingleEmpty();
        }
        return IsMultipleEmpty();
    }

    /// <summary>
    /// Indicates whether no single file path has been provided
    /// </summary>
    public bool IsSingleEmpty() => GetSelectionMode() == SelectionMode.Single
                                                            && string.IsNullOrEmpty(GetSingleFilePath());

    /// <summary>
    /// True only in MultipleSelect mode with no names listed; false in every other mode.
    /// </summary>
    public bool IsMultipleEmpty() => GetSelectionMode() == SelectionMode.MultipleSelect
                                                    && CollectionUtil.IsListNullOrEmpty(GetFileNames());

    public string GetDisplayName() {
        // Empty gives a fixed resource text and a single file gives its full path. Multiple modes
        // give the first resolved path plus a fixed suffix, and in search mode that means listing
        // the folder.
        if (IsEmpty()) {
            return ResourceNames.rn(1749347806);
        }
        if (GetSelectionMode() == SelectionMode.Single) {
            return GetSingleFilePath();
        }
        return SafeGetPrimaryPath() + ResourceNames.rn(1749347819);
    }

    public string GetDisplayNameWithoutExtension() {
        if (IsEmpty()) {
            return ResourceNames.rn(1749347835);
        }
        if (GetSelectionMode() == SelectionMode.Single) {
            return Path.GetFileNameWithoutExtension(GetSingleFilePath());
        } else {
            string filename = SafeGetPrimaryPath();
            // A multiple selection with no resolvable first file gives an empty string rather than
            // the suffix alone.
            if (string.IsNullOrEmpty(filename)) {
                return string.Empty;
            }
            return Path.GetFileNameWithoutExtension(filename) + ResourceNames.rn(1749347819);
        }
    }

    public List<string> GetFilePaths() {
        var returnValue = new List<string>();
        // Single mode returns the one path even when it is empty. MultipleSelect joins each name
        // to the folder without checking that the file exists, e.g. C:\in with a.csv and b.csv
        // gives C:\in\a.csv and C:\in\b.csv. MultipleSearch lists the folder now.
        if (GetSelectionMode() == SelectionMode.Single) {
            returnValue.Add(GetSingleFilePath());
        } else
        if (GetSelectionMode() == SelectionMode.MultipleSelect) {
            foreach (var fileName in GetFileNames()) {
                returnValue.Add(Path.Combine(FolderPath, fileName));
            }
        } else
        if (GetSelectionMode() == SelectionMode.MultipleSearch) {
            return GetMatchingFiles(FolderPath, GetSearchText(), GetSearchExtension(), GetSearchMode());
        }

        return returnValue;
    }

    /// <summary>
    /// Gets the primary filename, which is mainly used to provide name and path.
    /// </summary>
    public string GetPrimaryPath() {
        // In MultipleSelect the first listed name stands for the set; in MultipleSearch it is the
        // first match in listing order. An empty list or any other mode gives an empty string.
        if (GetSelectionMode() == SelectionMode.Single) {
            return GetSingleFilePath();
        } 
        if (GetSelectionMode() == SelectionMode.MultipleSelect) {
            if (!CollectionUtil.IsListNullOrEmpty(GetFileNames())) {
                return Path.Combine(FolderPath, GetFileNames()[0]);
            }
        } else if (GetSelectionMode() == SelectionMode.MultipleSearch) {
            return FindFirstMatchingFile(FolderPath, GetSearchText(), GetSearchExtension(), GetSearchMode());
        }
        return string.Empty;
    }

    public string SafeGetPrimaryPath() {
        try {
            // Any exception, such as Directory.GetFiles failing on a missing folder during a
            // search, becomes an empty string.
            return GetPrimaryPath();
        } catch{
            return string.Empty;
        }
    }
    #endregion
    #region InputFileDefinition

    public InputFileDefinition ToInputFileDefinition(ActionBase e) {
        var returnValue = new InputFileDefinition(e) {
            Mode = GetSelectionMode()
        };
        if (GetSelectionMode() == SelectionMode.Single) {
            returnValue.FileName = new TypifiedPath(singleFilename, false);
        } else {
            returnValue.FolderPath = new TypifiedPath(FolderPath,true);
            // The collection itself is handed over, so the definition and this selection share it.
            returnValue.FileNames = GetFileNames();
            returnValue.SearchString = GetSearchText();
            returnValue.SearchExtension = GetSearchExtension();
            returnValue.SearchMode = GetSearchMode();
            returnValue.IncludeFilePaths = GetIncludeFilePaths();
        }
        return returnValue;
    }
    #endregion
    #region MultiFileList

    public static List<string> GetMatchingFiles(string folderPath, string searchString, string extension, MatchMode mode) {
        var returnValue = new List<string>();
        // Directory.GetFiles lists only the top folder itself, and any listing failure reaches the
        // caller.
        if (mode == MatchMode.PlainText) {
            var allFilenames = Directory.GetFiles(folderPath);
            // No search text, together with the extension value that StringSearchPredicate treats
            // as no extension filter, returns the whole listing unfiltered.
            if (string.IsNullOrEmpty(searchString) && extension==ResourceNames.rn(1749347830)) {
                    return allFilenames.ToList();
            }
            for (int i = 0; i <= allFilenames.Length - 1; i++) {
                if (StringSearchPredicate(allFilenames[i], searchString, extension)) {
                returnValue.Add(allFilenames[i]);
                }    
            }
        } else {
            if (mode == MatchMode.WildCard) {
                // Directory.GetFiles applies the wildcard itself, e.g. *.csv; a blank pattern
                // lists every file.
                var filenames = string.IsNullOrWhiteSpace(searchString)
                                  ? Directory.GetFiles(folderPath)
                                  : Directory.GetFiles(folderPath, searchString, SearchOption.TopDirectoryOnly);
                for (int i = 0; i <= filenames.Length - 1; i++) {
                    returnValue.Add(filenames[i]);
                }
            } else {
                var allFilenames = Directory.GetFiles(folderPath);
                // Regex mode with an empty pattern returns every file. Otherwise the full path is
                // tested, so the pattern can match folder names too.
                if (string.IsNullOrEmpty(searchString)) {
                    return allFilenames.ToList();
                }
                for (int i = 0; i <= allFilenames.Length - 1; i++) {
                    if (RegexSearchPredicate(allFilenames[i], searchString)) {
                        returnValue.Add(allFilenames[i]);
                    }
                }
            }
        }
        return returnValue;
    }

    public static string FindFirstMatchingFile(string folderPath, string searchString, string extension, MatchMode mode) {
        // Same branches as GetMatchingFiles but returns the first hit in listing order; no hit
        // gives an empty string.
        if (mode == MatchMode.PlainText) {
            var filenames = Directory.GetFiles(folderPath);
            if (string.IsNullOrEmpty(searchString) && extension == ResourceNames.rn(1749347830)) {
                return (!CollectionUtil.IsListNullOrEmpty(filenames)) ? filenames[0] : string.Empty;
            }
            for (int i = 0; i <= filenames.Length - 1; i++) {
                if (StringSearchPredicate(filenames[i], searchString, extension)) {
                    return filenames[i];
                }  
            }
        } else {
            if (mode == MatchMode.WildCard) {
                var filenames = string.IsNullOrWhiteSpace(searchString)
                                  ? Directory.GetFiles(folderPath)
                                  : Directory.GetFiles(folderPath, searchString, SearchOption.TopDirectoryOnly);
                if (!CollectionUtil.IsListNullOrEmpty(filenames)) {
                    return filenames[0];
                }
            } else {
                var filenames = Directory.GetFiles(folderPath);
                if (string.IsNullOrEmpty(searchString)) {
                    return (!CollectionUtil.IsListNullOrEmpty(filenames)) ? filenames[0] : string.Empty;
                }
                for (int i = 0; i <= filenames.Length - 1; i++) {
                    if (RegexSearchPredicate(filenames[i], searchString)) {
                        return filenames[i];
                    }
                }
            }
        }
        return string.Empty;
    }

    #endregion
    #region SearchPredicates

    private static bool StringSearchPredicate(string filePath, string searchString, string extension) {
        if (string.IsNullOrWhiteSpace(searchString) && extension == ResourceNames.rn(1749347830)) {
            return true;
        }

        // With an extension filter set, the file's Path.GetExtension must equal the filter,
        // ignoring case. A filter that starts with the fixed prefix loses its first character
        // before the comparison.
        if (extension != ResourceNames.rn(1749347830)) {
            if (extension.StartsWith(ResourceNames.rn(1749347596))) {
                extension = StringUtil.RemoveLeft(extension, 1);
            }

            string fileExtension = Path.GetExtension(filePath);
            if (!StringUtil.AreStringsEqualCaseInsensitive(extension, fileExtension)) {
                return false;
            }
        }
        // The search text then only has to appear somewhere in the file name without its
        // extension, ignoring case; e.g. les matches Sales.csv.
        if (string.IsNullOrEmpty(searchString)) {
            return true;
        }

        return StringUtil.StringContainsCaseInsensitive(Path.GetFileNameWithoutExtension(filePath), searchString);
    }

    private static bool RegexSearchPredicate(string filePath, string searchString) {
        // Regex.IsMatch finds a match anywhere in the path unless the pattern is anchored. An
        // invalid pattern throws ArgumentException.
        return string.IsNullOrWhiteSpace(searchString) || Regex.IsMatch(filePath, searchString);
    }
    #endregion
    #region Fields

    private SelectionMode mode;
    private MatchMode searchMode;
    private bool includeFilePaths;
    private string singleFilename = string.Empty;
    private string folderPath = string.Empty;
    private StringCollection fileNames = new StringCollection();
    private string searchString = string.Empty;
    private string searchExtension = string.Empty;
    #endregion
}
