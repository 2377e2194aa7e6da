/*
 * Pairs a Revit model curve with the geometry used when working along it, plus a list of
 * per-element records holding marks, an identifier and two points. The constructor sets the curve
 * data once, while the lengthened curve, start plane and element list stay settable.
 */
using System;
using System.Windows.Documents;
using Autodesk.Revit.DB;

using BrinoNo.Geometry.Extensions;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    public class SortCurvesData
    {
        public Autodesk.Revit.DB.ModelCurve  CurveElement { get; private set; }
        public Autodesk.Revit.DB.Curve        Curve        { get; private set; }
        public Autodesk.Revit.DB.Curve        CurveUnbound { get; private set; }
        public Autodesk.Revit.DB.Curve        CurveLengthenedByTollerance { get; set; } 
        public Autodesk.Revit.DB.Plane        StartPlane { get; set; }
        
        /// <summary>
        /// Starts empty, so callers can add records without a null check.
        /// </summary>
        public System.Collections.Generic.List<ElementData>  Elements { get; set; } = new System.Collections.Generic.List<ElementData>();
        
        /// <summary>
        /// A null modelCurve throws; a null c falls back to the element's GeometryCurve.
        /// </summary>
        public SortCurvesData(ModelCurve modelCurve, Curve c)
        {
            if (modelCurve == null)
            {
                throw new System.ArgumentNullException("modelCurve","Model curve can not be null");
            }
            else
            {
                CurveElement = modelCurve;
            }

            if (c != null)
            {
                Curve = c;
            }
            else
            {
                Curve = CurveElement.GeometryCurve;
            }

                 // The plane is placed at the curve's first endpoint (index 0) and oriented by its
                 // direction.
                 StartPlane = Curve.GetEndPoint(0).NewPlane(Curve.Direction());
            
            // MakeUnbound changes a curve in place, so a clone is unbounded to keep Curve's
            // endpoints.
            CurveUnbound = Curve.Clone();
            CurveUnbound.MakeUnbound();
        }
        
        
    }
    
    public class ElementData
    {
        public Autodesk.Revit.DB.Element Element { get; set; } 
        public string SMmark { get; set; }
        public string OrderingMark{ get; set; }        
        public string ElementUID{ get; set; }         
        /// <summary>
        /// Точки пересечения  элементов
        /// </summary>
        public Autodesk.Revit.DB.XYZ  LP { get; set; }
        /// <summary>
        /// Точки пересечения  элементов c осевыми
        /// </summary>
        public Autodesk.Revit.DB.XYZ  LPOnC { get; set; }
    }
}
