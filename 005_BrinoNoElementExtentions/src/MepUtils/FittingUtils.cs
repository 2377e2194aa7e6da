using Autodesk.Revit.DB;

namespace BrinoNo.MepUtils
{
    public static class FittingUtils
    {
        /// <summary>
        /// A union joining the two connectors, which meet along the direction.
        /// </summary>
        public static FamilyInstance NewUnionFitting(Document document, Connector connector1, Connector connector2, XYZ direction)
        {
            return document.Create.NewUnionFitting(connector1, connector2);
        }
    }
}
