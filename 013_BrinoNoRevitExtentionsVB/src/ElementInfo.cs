using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.Extentions.VB
{
    /// <summary>
    /// An element with the names it is grouped and filtered by, and its category and host category
    /// ids.
    /// </summary>
    public class ElementInfo : ElementInfoCS
    {
        public ElementInfo(Element element) : base(element, true)
        {
            CategoryID = element.Category?.Id.IntegerValue ?? int.MinValue;
            HostCategoryId = (element as FamilyInstance)?.Host?.Category?.Id.IntegerValue ?? int.MinValue;
        }

        public int CategoryID { get; set; }

        public int HostCategoryId { get; set; }

        public string LevelSection { get; set; }

        public Level LevelObject { get; set; }

        /// <summary>
        /// Finds the element's level in its document by the level name it was read with.
        /// </summary>
        public void SetLevelObjectByName()
        {
            LevelObject = LevelUtils.GetAllLevels(Element.Document).Find(l => l.Name == Level);
        }
    }
}
