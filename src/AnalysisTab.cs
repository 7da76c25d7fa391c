/*
 * A tab that shows one analysis object's control as its content, titles itself with the object's
 * name, and takes its header context menu and template from what it is given and from resources.
 */
using Morph.Analysis;
using Morph.Controls.TabControlEx;
using Morph.CSContracts.Analysis;
using System.Windows;
using System.Windows.Controls;

internal sealed class AnalysisTab : TabItemEx
{
    private AnalysisObject _analysisObject;

    public AnalysisTab(AnalysisObject analysisObject, AnalysisObjectControlBase analysisObjectControl, ContextMenu contextMenu)
    {
        // The title is copied once here, so a later SetAnalysisObject call does not rename the
        // tab.
        Title = analysisObject.Name;

        SetAnalysisObject(analysisObject);

        HeaderContextMenu = contextMenu;

        // FindResource throws if no resource with this key is reachable from this element or the
        // application.
        Template = (ControlTemplate)FindResource("AnalysisTabItemControlTemplate");

        Focusable = true;

        FocusVisualStyle = (Style)FindResource("TabItemFocusVisual");

        Content = analysisObjectControl;

        MaxTitleLength = 100;
    }

    public AnalysisObject GetAnalysisObject()
    {
        return _analysisObject;
    }

    public void SetAnalysisObject(AnalysisObject value)
    {
        _analysisObject = value;
    }

    /// <summary>
    /// Returns null if Content has been replaced by anything other than an
    /// AnalysisObjectControlBase.
    /// </summary>
    public AnalysisObjectControlBase? GetContentControl()
    {
        return Content as AnalysisObjectControlBase;
    }
}
