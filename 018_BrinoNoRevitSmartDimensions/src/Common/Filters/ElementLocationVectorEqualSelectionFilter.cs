using System;
using System.Linq;
using BrinoNo.Geometry;
using BrinoNo.Revit.SmartDimensions.Core;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace BrinoNo.Revit.SmartDimensions.Common.Filters
{
    /// <summary>
    /// filter to select an element with a location curve from the Revit UI, optionally only those parallel to a given direction
    /// </summary>
    public class ElementLocationVectorEqualSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Null means any element with a location curve passes; otherwise only curves parallel to
        /// this vector.
        /// </summary>
        private XYZ _dimensionDirectionVec = null;

        public ElementLocationVectorEqualSelectionFilter()
        {
        }

        public ElementLocationVectorEqualSelectionFilter(XYZ dimDirVec)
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

                    if (element.Location != null)
                    {


                        // Elements located by a point, not a curve, are never allowed.
                        if ((element.Location as LocationCurve) != null)
                        {
                                                   
                            // Unit vector from the start to the end of the location curve; for a
                            // start of (0,0,0) and an end of (4,0,0) it is (1,0,0).
                            XYZ tmpDimensionDirectionVec = CurveUtils.GetEndPoint((element.Location as LocationCurve).Curve, 1).Subtract(CurveUtils.GetEndPoint((element.Location as LocationCurve).Curve, 0)).Normalize();
                            
                            if (_dimensionDirectionVec == null)
                            {
                                return true;
                            }
                            // Checking the negated vector makes curves drawn in either sense
                            // match.
                            if (_dimensionDirectionVec.IsAlmostEqualTo(tmpDimensionDirectionVec) || _dimensionDirectionVec.IsAlmostEqualTo(tmpDimensionDirectionVec.Negate()))
                            {
                                return true;
                            }
                        }
                    }


                }
            }
            return false;
        }

        private bool IsDimensionDirectionVectorAllowed(Dimension dimension)
        {
            if (dimension != null)
            {
                XYZ tmpDimensionDirectionVec = Utils.GetDimensionDirectionVec(dimension);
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
