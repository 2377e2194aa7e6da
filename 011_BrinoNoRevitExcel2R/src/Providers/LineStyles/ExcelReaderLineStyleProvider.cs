/*
 * Returns the Revit line style whose name equals a style's E2RName, first creating it as a
 * subcategory of the Lines category if the document lacks it. The injected provider lists the
 * document's line styles and is read both before and after creation. Any exception during lookup
 * or creation makes the result null.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Excel2R.Models;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Providers.LineStyles {
    public class ExcelReaderLineStyleProvider : IValueProvider<E2RLineStyle,Element> {
        private DocumentContainer _docH;
        private IProvider<List<Element>> _revitLinesStylesProvider;

        public ExcelReaderLineStyleProvider(DocumentContainer docH, IProvider<List<Element>> revitLinesStylesProvider) {
            _docH = docH;
            _revitLinesStylesProvider = revitLinesStylesProvider;
        }

        public Element Provide(E2RLineStyle item) {
            try {
                List<Element> lineStylesOld = _revitLinesStylesProvider.Provide();
                // Reusing a style with the same name means repeated calls for one style do not try
                // to create the subcategory twice.
                if(!lineStylesOld.IsNullOrEmptyIList() && lineStylesOld.Any(x=>x.Name == item.E2RName)) {
                    return lineStylesOld.Find(x => x.Name == item.E2RName);
                }

                Category lineStylesCategory = _docH.Doc.Settings.Categories[BuiltInCategory.OST_Lines];
                // A SubTransaction can only start inside an already open transaction, so callers
                // must have one running; if not, the failure is caught and null is returned.
                using(SubTransaction sTr = new SubTransaction(_docH.Doc)) {
                    sTr.Start();
                    Category lineGSubCategory = _docH.Doc.Settings.Categories.NewSubcategory(lineStylesCategory, item.E2RName);
                    lineGSubCategory.LineColor = new Color(0, 0, 0);
                    lineGSubCategory.SetLineWeight(item.Weight, GraphicsStyleType.Projection);
                    LinePatternElement foundProjectPattern = null;
                    // Candidate pattern names are tried in list order and the first one found
                    // wins; a lookup that throws is ignored so the next name is tried, and if none
                    // match the subcategory keeps its default pattern.
                    foreach(string currentPattern in item.RevitPatterns) {
                        try {
                            foundProjectPattern = LinePatternElement.GetLinePatternElementByName(_docH.Doc, currentPattern);
                            if(foundProjectPattern != null) {
                                break;
                            }
                        } catch { }
                    }
                    if(foundProjectPattern != null) {
                        lineGSubCategory.SetLinePatternId(foundProjectPattern.Id, GraphicsStyleType.Projection);
                    }
                    sTr.Commit();
                    // Regeneration comes before the second read so the new subcategory shows up in
                    // the refreshed list.
                    _docH.RegenerateDocument();
                }
                lineStylesOld = _revitLinesStylesProvider.Provide();
                if(!lineStylesOld.IsNullOrEmptyIList()) {
                    // Find gives null if the new name still is not in the list.
                    return lineStylesOld.Find(x => x.Name == item.E2RName);
                }
            } catch {
                
            }
            return null;
        }
    }
}
