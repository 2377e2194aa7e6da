/*
 * Holds the name and id of a main view as strings, both null unless the two-argument constructor
 * sets them.
 */
namespace BrinoNo.Revit.DynamicLegend.Serialization
{
    public class PageData
    {
        public string MainViewName;
        public string MainViewId;

        public PageData()
        {
        }

        public PageData(string mainViewName, string mainViewId)
        {
            this.MainViewName = mainViewName;
            this.MainViewId = mainViewId;
        }
    }
}
