using System.Data;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartDimensions.Core
{
    /// <summary>
    /// One dimensioning preset as stored in XML: its table of category settings, whether the
    /// elements are joined in one line, the measuring height and its unit.
    /// </summary>
    public class SerealizationHellper
    {
        public DataSet ds;
        public bool joinInLine;
        public double measuredHight;
        public ForgeTypeId to;

        public SerealizationHellper()
        {
        }

        public SerealizationHellper(bool createDataSet)
        {
            if (createDataSet)
            {
                ds = new DataSet();
            }
        }
    }
}
