/*
 * Maps the border styles found in Excel sheets to a fixed catalog of line style descriptions that
 * can be turned into Revit line styles. Provide builds the full catalog fresh on every call and
 * then keeps only the entries whose Excel border type occurs in the input. Each entry carries the
 * Revit line pattern names to try, a line weight, a display name and the E2RName used as the Revit
 * style name.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Revit.Excel2R.Models.SheetAnalyzer;
using BrinoNo.Revit.ExcelReader.Style;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Providers.LineStyles {
    public class ExcelSheetLineStylesInfoProvider : IValueProvider<List<ExcelBorderStyle>,List<E2RLineStyle>> {
        private DocumentContainer _docH;

        public ExcelSheetLineStylesInfoProvider(DocumentContainer docH) {
            _docH = docH;
        }

        /// <summary>
        /// Each call returns newly built objects, so callers can attach Revit elements to them
        /// without affecting later calls.
        /// </summary>
        public List<E2RLineStyle> Provide(List<ExcelBorderStyle> lineStylesInSheet) {
            List<E2RLineStyle> resultLineStyles = CollectKnownE2RLineStyles();
            // The catalog is filtered, not the input, so duplicates in the sheet list do not
            // duplicate results and border types without a catalog entry are dropped; for the
            // input Thin, Dashed, Thin the result has two entries. An empty input removes every
            // entry, because All is true for an empty list.
            resultLineStyles.RemoveAll(x => lineStylesInSheet.All(l => l != x.LineType));

            return resultLineStyles;
        }

        /// <summary>
        /// Builds twelve entries. Name is the localized text, falling back to the given English
        /// text, with "E2R" removed and trimmed; E2RName is the localized text called with no
        /// fallback, and it is the name under which the Revit style is looked up and created.
        /// </summary>
        private List<E2RLineStyle> CollectKnownE2RLineStyles() {
            List<E2RLineStyle> result = new List<E2RLineStyle>();
            // Weights are 1 for thin and plain patterned borders, 3 for medium and double, and 5
            // for thick.
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Solid" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_Thin", "Thin Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_Thin"),
                LineType = ExcelBorderStyle.Thin,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_Thin,
                Weight = 1
            });
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Solid" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_Medium","Medium Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_Medium"),
                LineType = ExcelBorderStyle.Medium,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_Medium,
                Weight = 3
            });
            // Excel's Thick border uses the "Wide" names and the heaviest weight in the catalog.
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Solid" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_Wide","Wide Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_Wide"),
                LineType = ExcelBorderStyle.Thick,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_Thick,
                Weight = 5
            });
            // Pattern names must match Revit line pattern element names, because
            // ExcelReaderLineStyleProvider looks them up by name.
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Dash dot" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_DashDot","DashDot Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_DashDot"),
                LineType = ExcelBorderStyle.DashDot,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_DashDot,
                Weight = 1
            });
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Dash dot dot" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_DashDotDot","DashDotDot Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_DashDotDot"),
                LineType = ExcelBorderStyle.DashDotDot,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_DashDotDot,
                Weight = 1
            });
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Dash" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_Dashed","Dashed Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_Dashed"),
                LineType = ExcelBorderStyle.Dashed,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_Dashed,
                Weight = 1
            });
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Dot" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_Dotted","Dotted Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_Dotted"),
                LineType = ExcelBorderStyle.Dotted,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_Dotted,
                Weight = 1
            });
            // No double-line pattern is listed, so a double border becomes a single solid line at
            // weight 3.
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Solid" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_Double","Double Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_Double"),
                LineType = ExcelBorderStyle.Double,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_Double,
                Weight = 3
            });
            // The list is searched in order and the first pattern present in the document is used,
            // with the plain "Dot" pattern last.
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Dot 1/32\"", "Dot 1mm", "Dot 2mm", "Hidden 0.75", "Hidden 1.5", "Hidden 3mm", "Aligning Line 3mm", "Dot" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_Hair","Hair Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_Hair"),
                LineType = ExcelBorderStyle.Hair,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_Hair,
                Weight = 1
            });
            // The medium patterned variants reuse the thin variants' pattern names and differ only
            // in weight 3.
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Dash dot" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_MediumDashDot","Medium DashDot Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_MediumDashDot"),
                LineType = ExcelBorderStyle.MediumDashDot,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_MediumDashDot,
                Weight = 3
            });
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Dash dot dot" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_MediumDashDotDot","Medium DashDotDot Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_MediumDashDotDot"),
                LineType = ExcelBorderStyle.MediumDashDotDot,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_MediumDashDotDot,
                Weight = 3
            });
            result.Add(new E2RLineStyle() {
                RevitPatterns = new List<string>() { "Dash" },
                Name = Ac.Mui.Localization.GetString("lineStyleName_MediumDashed","Medium Dashed Line").Replace("E2R", "").Trim(),
                E2RName = Ac.Mui.Localization.GetString("lineStyleName_MediumDashed"),
                LineType = ExcelBorderStyle.MediumDashed,
                IntenalName = ExcelReader.ExcekReaderConstants.BorderStyle_MediumDashed,
                Weight = 3
            });

            // Sorting by E2RName orders the result by the localized style name, which is also the
            // order in which the styles get mapped and created.
            result = result.OrderBy(x => x.E2RName).ToList();

            return result;
        }
    }
}
