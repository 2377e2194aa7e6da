/*
 * Shows a small window that tells where the table in the active view comes from. ShowForm creates
 * or reuses the form, clears the remembered view, fills in the text, shows the form and subscribes
 * to Idling. Each Idling call then rebuilds the text only when the active view has changed.
 * HideForm unsubscribes before hiding. The form, the subscribed application and the shown view id
 * are static, so all App instances share them.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using BrinoNo.Revit.Excel2R.Persistance;
using System;
using System.Text;

namespace BrinoNo.Revit.Excel2R.WinTooltip
{
    /// <summary>
    /// A small always-on-top window telling where the table in the active view comes from (Excel
    /// file, sheet, when it was drawn and whether the file changed since). While it is shown it
    /// follows the active view on every Idling call.
    /// </summary>
    public class App
    {
        private static TooltipForm _form;
        private static UIApplication _subscribedApp;
        /// <summary>
        /// The view whose text is shown now. Refresh skips rebuilding while the active view keeps
        /// this id.
        /// </summary>
        private static ElementId _shownViewId;

        public App()
        {
        }

        /// <summary>
        /// Follows the active view again when the window is shown (e.g. after a restart of the
        /// calling tool).
        /// </summary>
        public App(UIApplication uiApp)
        {
            // The form is static, so a window shown through an earlier instance is kept updated
            // through this instance's Idling subscription.
            if (IsShown)
            {
                SubscribeIdling(uiApp);
            }
        }

        public static bool IsShown => _form != null && !_form.IsDisposed && _form.Visible;

        /// <summary>
        /// The text the window shows, empty while it is hidden.
        /// </summary>
        public static string ShownText => IsShown ? _form.InfoText : string.Empty;

        public void ShowForm(UIApplication uiApp)
        {
            if (_form == null || _form.IsDisposed)
            {
                _form = new TooltipForm();
            }
            // Cleared so the next Refresh rebuilds the text even if the active view is the same as
            // when the window was last shown.
            _shownViewId = null;
            Refresh(uiApp);
            _form.Show();
            SubscribeIdling(uiApp);
        }

        public void HideForm(UIApplication uiApp)
        {
            UnsubscribeIdling();
            if (_form != null && !_form.IsDisposed)
            {
                // The form is hidden, not disposed, so the next ShowForm reuses it.
                _form.Hide();
            }
        }

        public void UnsubscribeIdling()
        {
            if (_subscribedApp != null)
            {
                _subscribedApp.Idling -= OnIdling;
                _subscribedApp = null;
            }
        }

        private static void SubscribeIdling(UIApplication uiApp)
        {
            // Returning early stops the same application from being subscribed twice, which would
            // refresh twice per idle. Any earlier application is detached, so only one handler is
            // attached at a time.
            if (uiApp == null || _subscribedApp == uiApp)
            {
                return;
            }
            if (_subscribedApp != null)
            {
                _subscribedApp.Idling -= OnIdling;
            }
            _subscribedApp = uiApp;
            uiApp.Idling += OnIdling;
        }

        private static void OnIdling(object sender, IdlingEventArgs e)
        {
            if (IsShown)
            {
                // Falls back to the stored application when the sender is not a UIApplication.
                Refresh(sender as UIApplication ?? _subscribedApp);
            }
        }

        private static void Refresh(UIApplication uiApp)
        {
            var view = uiApp?.ActiveUIDocument?.Document?.ActiveView;
            // Without an active view the id check does not match, so the text is rebuilt on every
            // idle call.
            if (view != null && view.Id == _shownViewId)
            {
                return;
            }
            _shownViewId = view?.Id;
            _form.InfoText = Describe(view);
        }

        private static string Describe(View view)
        {
            var settings = SettingsData.GetExcel2RevitInfoFromElement(view);
            if (settings == null)
            {
                return Localization.GetString("labelToolTipNoTable");
            }
            var text = new StringBuilder();
            text.AppendLine(view.Name);
            text.AppendLine(settings.ExcelFileName);
            text.AppendLine(settings.ExcelSheet);
            text.AppendLine(settings.DateInserted.ToString("yyyy/MM/dd HH:mm:ss"));
            // A missing file adds a notice. An existing file whose last write time differs from
            // the recorded one adds that newer time as the last line.
            if (!BrinoNo.Utilities.InputOutputUtilities.FileExists(settings.ExcelFileName))
            {
                text.AppendLine(Localization.GetString("columnInfo_FileMissing"));
            }
            else if (BrinoNo.Utilities.InputOutputUtilities.GetLastWriteTime(settings.ExcelFileName) != settings.DateModified)
            {
                text.AppendLine(BrinoNo.Utilities.InputOutputUtilities.GetLastWriteTime(settings.ExcelFileName).ToString("yyyy/MM/dd HH:mm:ss"));
            }
            // TrimEnd removes the line break left by the last AppendLine.
            return text.ToString().TrimEnd();
        }
    }
}
