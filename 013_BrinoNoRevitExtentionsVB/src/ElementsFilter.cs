namespace BrinoNo.Revit.Extentions.VB
{
    public class ElementsFilter
    {
        /// <summary>
        /// One grouping level of an element tree: the field it groups by and the level below it.
        /// </summary>
        public class GroupingNodeInfo
        {
            public string filterTypeString;
            public GroupingNodeInfo NextLevelInfo;
        }
    }
}
