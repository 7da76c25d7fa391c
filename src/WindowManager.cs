/*
 * Keeps the main window and two optional tool windows, one for searching and one for profiling.
 * Each tool window is created on first request and owned by the main window. Its field is cleared
 * when it starts closing, so the next request builds a fresh one. Both tool windows are disabled
 * while a DialogHost dialog or an error report is showing and enabled again afterwards.
 * SetMainWindowAndConfiguration must run before any Show or Refresh call, because those read the
 * main window's document and the stored window placement settings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using App.Ui;
using CSViewer;
using Morph;
using Morph.CSContracts;

internal sealed class WindowManager
{
    private MainWindow _mainWindow;

    private AppSettings _configuration;

    private SearchDatasetWindow? _searchDatasetWindow;

    private CellProfilerWindow? _cellProfilerWindow;

    /// <summary>
    /// These hooks are registered before any tool window exists. Disable and Enable therefore
    /// null-check each window and act only on the ones currently open.
    /// </summary>
    public WindowManager()
    {
        DialogHost.SetBeforeShow(DisableWindows);

        DialogHost.SetAfterClose(EnableWindows);

        ErrorReporter.AddShowingHandler(ErrorReporter_Showing);

        ErrorReporter.AddClosedHandler(ErrorReporter_Closed);
    }

    public MainWindow GetMainWindow()
    {
        return _mainWindow;
    }

    private void SetMainWindow(MainWindow value)
    {
        _mainWindow = value;
    }

    public AnalysisDocument GetDocument()
    {
        return GetMainWindow().Document;
    }

    public SearchDatasetWindow? GetSearchWindow()
    {
        return _searchDatasetWindow;
    }

    public void SetSearchWindow(SearchDatasetWindow? value)
    {
        _searchDatasetWindow = value;
    }

    public CellProfilerWindow? GetProfilerWindow()
    {
        return _cellProfilerWindow;
    }

    public void SetProfilerWindow(CellProfilerWindow? value)
    {
        _cellProfilerWindow = value;
    }

    /// <summary>
    /// Until this runs, GetDocument and the Show methods dereference unset fields.
    /// </summary>
    public void SetMainWindowAndConfiguration(MainWindow mainWindow, AppSettings configuration)
    {
        SetMainWindow(mainWindow);
        _configuration = configuration;
    }

    public void ShowWindows()
    {
        GetSearchWindow()?.Show();
        GetProfilerWindow()?.Show();
    }

    public void HideWindows()
    {
        GetSearchWindow()?.Hide();
        GetProfilerWindow()?.Hide();
    }

    public void CloseWindows()
    {
        GetSearchWindow()?.Close();
        GetProfilerWindow()?.Close();
    }

    public void DisableWindows()
    {
        SearchDatasetWindow? searchWindow = GetSearchWindow();

        if (searchWindow != null)
        {
            searchWindow.IsEnabled = false;
        }

        CellProfilerWindow? profilerWindow = GetProfilerWindow();

        if (profilerWindow != null)
        {
            profilerWindow.IsEnabled = false;
        }
    }

    public void EnableWindows()
    {
        SearchDatasetWindow? searchWindow = GetSearchWindow();

        if (searchWindow != null)
        {
            searchWindow.IsEnabled = true;
        }

        CellProfilerWindow? profilerWindow = GetProfilerWindow();

        if (profilerWindow != null)
        {
            profilerWindow.IsEnabled = true;
        }
    }

    /// <summary>
    /// Only the first call creates, wires and shows the window. Every call, the first included,
    /// pushes the current document through Update. A window that was hidden stays hidden.
    /// </summary>
    public void ShowSearchWindow()
    {
        if (GetSearchWindow() == null)
        {
            SetSearchWindow(new SearchDatasetWindow(_configuration.SearchDatasetWindowLocationAndSize)
            {
                Owner = GetMainWindow()
            });

            GetSearchWindow()!.Closing += SearchDatasetWindow_Closing;

            GetSearchWindow()!.Show();
        }

        GetSearchWindow()!.Update(GetDocument());
    }

    /// <summary>
    /// A new profiler window gets its data through the constructor. An existing one only gets
    /// ShowData and is not re-shown.
    /// </summary>
    public void ShowProfilerWindow()
    {
        if (GetProfilerWindow() != null)
        {
            GetProfilerWindow()!.ShowData(GetDocument().GetPreList(), GetDocument().GetPreAssemblyHierarchy());

            return;
        }

        SetProfilerWindow(new CellProfilerWindow(GetDocument().GetPreList(), GetDocument().GetPreAssemblyHierarchy(), _configuration.CellProfilerWindowLocationAndSize)
        {
            Owner = GetMainWindow()
        });

        GetProfilerWindow()!.Closing += CellProfilerWindow_Closing;

        GetProfilerWindow()!.Show();
    }

    /// <summary>
    /// Does nothing when no profiler window is open.
    /// </summary>
    public void RefreshProfilerData()
    {
        GetProfilerWindow()?.ShowData(GetDocument().GetPreList(), GetDocument().GetPreAssemblyHierarchy());
    }

    public void RefreshSearchWindow()
    {
        GetSearchWindow()?.HideOutputPanel();
    }

    private void ErrorReporter_Showing(object sender, EventArgs e)
    {
        DisableWindows();
    }

    private void ErrorReporter_Closed(object sender, EventArgs e)
    {
        EnableWindows();
    }

    /// <summary>
    /// Clearing the reference lets the next ShowSearchWindow build a new window instead of using a
    /// closed one. Activating the main window hands focus back to it.
    /// </summary>
    private void SearchDatasetWindow_Closing(object sender, CancelEventArgs e)
    {
        SetSearchWindow(null);

        GetMainWindow().Activate();
    }

    /// <summary>
    /// Same reasoning as the search window: the next ShowProfilerWindow recreates the window from
    /// the current document.
    /// </summary>
    private void CellProfilerWindow_Closing(object sender, CancelEventArgs e)
    {
        SetProfilerWindow(null);

        GetMainWindow().Activate();
    }
}
