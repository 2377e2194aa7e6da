/*
 * Finds or creates a filled region type named after the colour through RevitColorNameProvider, so
 * a colour maps to one named type per document. A missing type is duplicated from the first
 * existing filled region type, recoloured and given the document's solid fill pattern, which is
 * created when the document has none.
 */
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Excel2R.Providers.ColorNameProvider;
using BrinoNo.Utilities;
using Autodesk.Revit.DB;
using System.Linq;

namespace BrinoNo.Revit.Excel2R.Providers.FillRegions
{
    public class FillRegionTypeProvider : IValueProvider<Color, FilledRegionType>
    {
        DocumentContainer _docH;
        RevitColorNameProvider _colorNameProvider;

        public FillRegionTypeProvider(DocumentContainer docH)
        {
            _docH = docH;
            _colorNameProvider = new RevitColorNameProvider();
        }

        public FilledRegionType Provide(Color color)
        {
            try
            {
                FilteredElementCollector fec = new FilteredElementCollector(_docH.Doc);
                var frts = fec.OfClass(typeof(FilledRegionType)).ToList();

                // With no filled region types to copy from, nothing can be duplicated, and the
                // method returns null.
                if (!CollectionUtils.IsNullOrEmptyIList(frts))
                {
                    var fname = "Filled pattern Solid " + _colorNameProvider.Provide(color);
                    var fpVariant = frts.FirstOrDefault(x => x.Name == fname) as FilledRegionType;

                    if(fpVariant is null)
                    {
                        // Duplicate changes the document, so it needs an open transaction; without
                        // one, the exception is caught and null is returned.
                        fpVariant = ((frts.FirstOrDefault() as FilledRegionType) as ElementType).Duplicate(fname) as FilledRegionType;

                        if(!(fpVariant is null))
                        {
                            fpVariant.SetColor(color);
                            fpVariant.SetForegroundColor(color);
                            var currFillPattern = _docH.Doc.GetSolidFillPatternElement();

                            // When the document has no solid fill pattern, a drafting pattern
                            // named after the colour is created and used instead.
                            if (currFillPattern is null)
                            {
                                var pattNewName = "Fill pattern Solid " + _colorNameProvider.Provide(color);
                                var fillPattern = new FillPattern(pattNewName,FillPatternTarget.Drafting, FillPatternHostOrientation.ToView);
                                currFillPattern = FillPatternElement.Create(_docH.Doc, fillPattern);
                            }

                            if(!(currFillPattern is null))
                            {
                                fpVariant.SetFillPatternId(currFillPattern.Id);
                                fpVariant.SetForegroundFillPatternId(ElementId.InvalidElementId);
                            }
                        }
                    }

                    // A type found by name is returned as it is, without applying the colour
                    // again.
                    return fpVariant;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }
    }
}
