/*
 * Draws an Excel sheet into a Revit view by running three injected element providers in a fixed
 * order: lines, then fill regions (only when requested), then text notes. It gathers every element
 * they return. Progress is shown if not already visible, and a user cancel is checked after each
 * provider, ending the draw with false. When any elements were produced, persistence data is
 * written on the view, linking it to the sheet source, the font and line-style mappings and the
 * created elements. TableDrawSettings carries the view, sheet, mappings and options that every
 * provider receives.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils.StorageClasses;
using BrinoNo.Revit.Excel2R.DTOs;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Revit.Excel2R.Persistance;
using BrinoNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Text;
using BrinoNo.Utilities;
using Ac.Mui;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Excel2R.Models.TableBuilders
{
    public class TableBuilder : ITableBuilder, IValueProvider<TableDrawSettings, bool>
    {
        DocumentContainer _docH;
        private IValueProvider<TableDrawSettings, List<Element>> _linesProvider;
        private IValueProvider<TableDrawSettings, List<Element>> _fillRegionsProvider;
        private IValueProvider<TableDrawSettings, List<Element>> _textNotesProvider;
        private bool _hideProgressOnFinish = true;
        /// <summary>
        /// When hideProgressOnFinish is false, the progress display stays open after a completed
        /// Provide, so a caller can keep using it.
        /// </summary>
        public TableBuilder(DocumentContainer docH, 
            bool hideProgressOnFinish,
            IValueProvider<TableDrawSettings, List<Element>> linesProvider,
            IValueProvider<TableDrawSettings, List<Element>> fillRegionsProvider,
            IValueProvider<TableDrawSettings, List<Element>> textNotesProvider
            )
        {
            _docH = docH;
            _hideProgressOnFinish = hideProgressOnFinish;
            _linesProvider = linesProvider;
            _fillRegionsProvider = fillRegionsProvider;
            _textNotesProvider = textNotesProvider;
        }
        /// <summary>
        /// Returns true only when at least one element was created and persistence was written. It
        /// returns false on a cancel or when no provider produced anything.
        /// </summary>
        public bool Provide(TableDrawSettings tableDrawSettings)
        {
            bool wasON=false;
            // If progress is already shown, the display is reused as is and its status text is not
            // replaced here.
            if (!ProgressUtilities.IsShown())
            {
                ProgressUtilities.ShowProgress(ConfigAppDomain.GetComponentDisplayName(), true, true);
                ProgressUtilities.SetStatus(string.Format(Localization.GetString("messageDrawingExcelSheet"), tableDrawSettings.SheetInfo.Sheet.Name));
            }
            // The view scale is forced to 1 before any provider reads the settings, so all of them
            // draw against a 1:1 view.
            tableDrawSettings.V.V.Scale = 1;

            ESheetInfo sheetInfo = tableDrawSettings.SheetInfo;
            StylesMappingInfo stylesMapping = tableDrawSettings.StylesMapping;
            View v = tableDrawSettings.V.V;

            List<Element> resultAllElements = new List<Element>();
            List<Element> resultElementsLines = _linesProvider.Provide(tableDrawSettings);
            // A cancel returns at once: progress is not hidden, persistence is not written, and
            // elements already created are left in place.
            if (ProgressUtilities.WasTerminatedByUser())
            {
                return false;
            }
            // A null result from a provider is skipped rather than treated as an error.
            if (resultElementsLines != null)
                resultAllElements.AddRange(resultElementsLines);
            // This same flag is also stored in the persistence data below.
            if (tableDrawSettings.FillRegions)
            {
                List<Element> resultElementsFillRegions = _fillRegionsProvider.Provide(tableDrawSettings);
                if (ProgressUtilities.WasTerminatedByUser())
                {
                    return false;
                }
                if (resultElementsFillRegions != null)
                    resultAllElements.AddRange(resultElementsFillRegions);
            }

            List<Element> resultElementsTextNotes = _textNotesProvider.Provide(tableDrawSettings);
            if (ProgressUtilities.WasTerminatedByUser())
            {
                return false;
            }
            if (resultElementsTextNotes != null)
                resultAllElements.AddRange(resultElementsTextNotes);

            if (!resultAllElements.IsNullOrEmptyIList())
            {
                var resultAllElementsUUIDs = ElementIdAndGuid.ConvertList(resultAllElements);
                List<CustomDictionary> lstFonts = new List<CustomDictionary>();
                // Each font pair becomes caption to font element id as text. For example, caption
                // "Arial" mapped to element id 123456 gives Key "Arial" and Value "123456".
                foreach (var item in stylesMapping.FontsMapping)
                {
                    CustomDictionary customDictFont = new CustomDictionary();
                    customDictFont.Key = item.Item1.FontCaption;
                    customDictFont.Value = item.Item2.FontElementId.IntegerValue.ToString();
                    lstFonts.Add(customDictFont);
                }
                List<CustomDictionary> lstLines = new List<CustomDictionary>();
                foreach (var item in stylesMapping.LinesMapping)
                {
                    CustomDictionary customDict = new CustomDictionary();
                    // Line mappings use the text form of Item1 as the key and the mapped style's
                    // element id as the value.
                    customDict.Key = item.Item1.ToString();
                    customDict.Value = item.Item2.StyleElementId.IntegerValue.ToString();
                    lstLines.Add(customDict);
                }
                // The view name is passed twice, and the current time is stored alongside the
                // sheet's last modification date. The selected font name is null when no font is
                // selected.
                SettingsData.InitPersistanceForElement(v, v.Name, v.Name, v.Id.IntegerValue, sheetInfo.Sheet.Uri, sheetInfo.Sheet.Name, sheetInfo.LastModificationDate, DateTime.Now, stylesMapping.SelectedFont?.Name, stylesMapping.TableFontSource, lstFonts, lstLines, tableDrawSettings.FillRegions, resultAllElementsUUIDs);
                wasON = true;
            }
            // This is reached only on normal completion, because the cancel paths return earlier.
            if (_hideProgressOnFinish)
            {
                ProgressUtilities.Hide();
            }
            return wasON;
        }
    }
    /// <summary>
    /// A single instance is passed unchanged to all three providers and read by TableBuilder for
    /// the view, sheet, mappings and fill-region option.
    /// </summary>
    public class TableDrawSettings
    {
        public ViewAndSettings V { get; set; }
        public ESheetInfo SheetInfo { get; set; }
        public StylesMappingInfo StylesMapping { get; set; }
        public XYZ Lp { get; set; } = XYZ.Zero;
        public bool FillRegions { get; set; }
    }
}
