/*
 * Shows a localized tutorial window with a check box that controls whether the tutorial appears on
 * startup. The check box writes the inverse of its state to AppSettings once the window has
 * loaded. OpenQuickTutorial keeps at most one window open through a static field: it creates and
 * shows a window on the first call and brings the existing one to the front on later calls. The
 * field is cleared when the window closes, so the next call builds a fresh window.
 */
using System;
using Morph.CSContracts.Localization;
using Morph.CSContracts.Util;
using System.Collections.Generic;
using System.Windows;
using App.Ui;

internal sealed class SettingsWindow : LocalizedWindow
{
   private readonly DragCheckBox _showOnStartBlock;

   private static SettingsWindow _tutorialwin;

   public SettingsWindow()
   {
      Title = Localizer.Localize("Quick Tutorial");

      WpfUtil.AddGridRow(BottomGrid, GridLength.Auto, null);
      _showOnStartBlock = TimerFactory.Create(GetText(ResourceNames.rn(1749351715)), false, new Thickness(10, 0, 10, 10), null, HorizontalAlignment.Left, VerticalAlignment.Center, ShowOnStartCheck_Click, ShowOnStartCheck_Click);
      WpfUtil.AddToGrid(_showOnStartBlock, BottomGrid, 0, 1, 1, 1);
      // A checked box means the tutorial should not show, so its state is the inverse of
      // ShowQuickTutorial.
      _showOnStartBlock.IsChecked = !AppSettings.GetInstance().ShowQuickTutorial;
   }

   private void ShowOnStartCheck_Click(object sender, RoutedEventArgs e)
   {
      // Skips writes until the window is loaded, so check events raised during setup, such as by
      // the constructor's IsChecked assignment, leave the setting unchanged.
      if (IsLoaded)
      {
         AppSettings.GetInstance().ShowQuickTutorial = !_showOnStartBlock.IsChecked.Value;
      }
   }

   /// <summary>
   /// Show Quick Tutorial Dialog Window
   /// </summary>
   /// <param name="paneName"></param>
   /// <param name="startRow"></param>
   /// <param name="width"></param>
   /// <param name="height"></param>
   /// <param name="columns"></param>
   /// <param name="owner"></param>
   private static SettingsWindow Show(string paneName, int startRow, double width, double height, List<Tuple<int, string, string>> columns, Window owner)
   {

      SettingsWindow tutorialWin = new SettingsWindow();
      tutorialWin.SetPaneName(paneName);
      tutorialWin.SetStartRow(startRow);
      tutorialWin.SetContentWidth(width);
      tutorialWin.SetContentHeight(height);
      tutorialWin.SetColumns(columns);
      tutorialWin.WindowStyle = WindowStyle.ToolWindow;
      tutorialWin.WindowStartupLocation = WindowStartupLocation.CenterOwner;
      tutorialWin.SetResizable(false);
      tutorialWin.Owner = owner;
    
      // Show is modeless, so the method returns at once with the open window.
      tutorialWin.Show();
      return tutorialWin;
   }

   /// <summary>
   /// Show QuickTutorialWin
   /// </summary>
   public static void OpenQuickTutorial(Window owner)
   {
      if (_tutorialwin == null)
      {
        _tutorialwin = Show("QuickStartTutorial", 4, 730, 485, null, owner);
        // Clearing the field on close lets the next call create a new window instead of activating
        // a closed one.
        _tutorialwin.Closed += delegate { _tutorialwin = null; };
      }
      else
      {
         _tutorialwin.Activate();
      }
   }

}
