/*
 * Returns the font families installed on the machine, from System.Drawing's FontFamily.Families,
 * as a new list; the document argument is ignored.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Providers.Fonts
{
    public class AvailableFontFamiliesProvider : IValueProvider<Document, List<FontFamily>>
    {
        public List<FontFamily> Provide(Document item)
        {
            var res = FontFamily.Families.ToList();
            return res;
        }
    }
}
