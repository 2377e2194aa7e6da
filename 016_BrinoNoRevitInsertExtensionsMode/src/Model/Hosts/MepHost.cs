using Autodesk.Revit.DB;
using BrinoNo.Revit.InsertExtensions.Model.Base;
using BrinoNo.Revit.InsertExtensions.Common.ExtensionMethods;

namespace BrinoNo.Revit.InsertExtensions.Model.Hosts
{
    /// <summary>
    /// A duct, pipe, conduit or tray along its location line, facing across it horizontally.
    /// </summary>
    public class MepHost : ElementHost
    {
        public MepHost(MEPCurve mepCurve) : base(mepCurve)
        {
        }

        protected MepHost(Element element) : base(element)
        {
        }

        public override XYZ GetFacingOrientation() => GetLocationLine().Direction.GetHorizontalNormal();

        public override Line GetLocationLine() => (Line)((LocationCurve)Element.Location).Curve;
    }
}
