/*
 * Lists the document's line style elements, sorted by name; it is the lookup source for finding
 * and creating line styles.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Providers.LineStyles {
    public class LineStylesProvider : IProvider<List<Element>> {
        private DocumentContainer _docH;

        public LineStylesProvider(DocumentContainer docH) {
            _docH = docH;
        }

        public List<Element> Provide() {
            // If GetLineStyles yields null, the null-conditional makes the result null rather than
            // throwing, so callers check for null or empty.
            List<Element> resultList = CollectorUtils.GetLineStyles(_docH.Doc)?.Cast<Element>().OrderBy(x=>x.Name).ToList();
            return resultList;
        }
    }
}
