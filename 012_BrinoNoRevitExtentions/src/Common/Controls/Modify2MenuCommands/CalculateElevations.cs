using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Writes the top or bottom elevation of elements into a length parameter. The caller provides
    /// the transaction.
    /// </summary>
    public static class CalculateElevations
    {
        /// <summary>
        /// Codes: T and B the top and bottom in shared coordinates, PT and PB in project
        /// coordinates. Elements without a bounding box or without the parameter are skipped.
        /// </summary>
        public static void CalculateElevationss(string code, List<Element> elements, string parameterName, UIApplication uiApp, bool showProgress)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            Transform toShared = doc.ActiveProjectLocation.GetTotalTransform().Inverse;
            bool top = code == "T" || code == "PT";
            bool shared = code == "T" || code == "B";
            foreach (Element element in elements)
            {
                BoundingBoxXYZ box = element.get_BoundingBox(null);
                Parameter parameter = element.LookupParameter(parameterName);
                if (box == null || parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType.Double)
                    continue;
                XYZ point = top ? box.Max : box.Min;
                parameter.Set(shared ? toShared.OfPoint(point).Z : point.Z);
            }
        }
    }
}
