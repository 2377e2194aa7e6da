/*
 * Returns the text note types of the container's document through CollectAllFonts, collected again
 * on every call.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BrinoNo.Revit.Excel2R.Providers.Fonts
{
    public class ProjectTextNoteTypesProvider : IProvider<List<TextNoteType>>
    {
        private DocumentContainer _docH;

        public ProjectTextNoteTypesProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public List<TextNoteType> Provide()
        {
            return _docH.Doc.CollectAllFonts();
        }
    }
}
