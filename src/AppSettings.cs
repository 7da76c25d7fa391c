using System;
using System.IO;
using System.Xml.Linq;
using Morph.CSContracts.Configuration;
using Morph.CSContracts.Util;

/// <summary>
/// The user's settings, kept as XML in the user's application data folder. GetInstance loads them
/// on first use; the start saves them on exit.
/// </summary>
internal sealed class AppSettings
{
    private static AppSettings _instance;

    public static AppSettings GetInstance()
    {
        if (_instance == null)
        {
            _instance = new AppSettings();
            _instance.Load(GetDefaultPath());
        }
        return _instance;
    }

    public bool ShowQuickTutorial { get; set; } = true;

    public WindowLocationAndSize ExportDialogLocationAndSize { get; } = new WindowLocationAndSize();

    public WindowLocationAndSize SearchDatasetWindowLocationAndSize { get; } = new WindowLocationAndSize();

    public WindowLocationAndSize CellProfilerWindowLocationAndSize { get; } = new WindowLocationAndSize();

    public static string GetDefaultPath()
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CSViewer", "Settings.xml");
    }

    public void Save()
    {
        Save(GetDefaultPath());
    }

    /// <summary>
    /// A missing file leaves the defaults.
    /// </summary>
    internal void Load(string path)
    {
        if (!File.Exists(path))
        {
            return;
        }
        XElement e = XElement.Load(path);
        ShowQuickTutorial = XmlUtil.GetXAttributeValue(e, nameof(ShowQuickTutorial)) != "false";
        ExportDialogLocationAndSize.Read(e.Element(nameof(ExportDialogLocationAndSize)));
        SearchDatasetWindowLocationAndSize.Read(e.Element(nameof(SearchDatasetWindowLocationAndSize)));
        CellProfilerWindowLocationAndSize.Read(e.Element(nameof(CellProfilerWindowLocationAndSize)));
    }

    internal void Save(string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        new XElement("Settings",
            XmlUtil.CreateAttribute(nameof(ShowQuickTutorial), ShowQuickTutorial),
            ExportDialogLocationAndSize.Save(nameof(ExportDialogLocationAndSize)),
            SearchDatasetWindowLocationAndSize.Save(nameof(SearchDatasetWindowLocationAndSize)),
            CellProfilerWindowLocationAndSize.Save(nameof(CellProfilerWindowLocationAndSize))).Save(path);
    }
}
