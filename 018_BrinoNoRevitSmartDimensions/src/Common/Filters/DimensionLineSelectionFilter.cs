using System.Linq;
using BrinoNo.Revit.SmartDimensions.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BrinoNo.Revit.SmartDimensions.Common.Filters
{
    /// <summary>
    /// filter to select a dimension element from the Revit UI, optionally only those parallel to a given direction
    /// </summary>
    public class DimensionLineSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Null means any dimension passes; otherwise only dimensions parallel to this vector, in
        /// either sense.
        /// </summary>
        private XYZ _dimensionDirectionVec = null;

        public DimensionLineSelectionFilter()
        {
        }

        public DimensionLineSelectionFilter(XYZ dimDirVec)
        {
            _dimensionDirectionVec = dimDirVec;
        }
        
        /// <summary>
        /// Method that Revit will call to ask if an element can be selected
        /// </summary>
        public bool AllowElement(Element element)
        {
            if (element != null)
            {
               if (element.Category != null)
                {
                  if (element.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Dimensions)
                   {
                    if (_dimensionDirectionVec == null)
                    {
                        return true;
                    }

                    if (IsDimensionDirectionVectorAllowed(element as Dimension))
                        {
                            return true;
                        }
                    }
                }    
            }
           return false;
        }

        /// <summary>
        /// Compares unit directions with tolerance, so a dimension pointing the opposite way also
        /// matches. A null dimension returns false.
        /// </summary>
        private bool IsDimensionDirectionVectorAllowed(Dimension dimension)
       {
            if (dimension != null)
            {
                XYZ tmpDimensionDirectionVec = Utils.GetDimensionDirectionVec(dimension);
                // Negate covers dimensions drawn in the reverse direction.
                if (_dimensionDirectionVec.IsAlmostEqualTo(tmpDimensionDirectionVec) || _dimensionDirectionVec.IsAlmostEqualTo(tmpDimensionDirectionVec.Negate()))
                {
                    return true;
                }
            }
            return false;
        }



        /// <summary>
        /// Method that Revit will call to ask if a reference can be selected
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            // we don't use this - ignore it
            return false;
        }
    }
}
