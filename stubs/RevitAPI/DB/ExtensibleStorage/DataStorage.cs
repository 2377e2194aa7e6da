// Stand-in for Revit's Autodesk.Revit.DB.ExtensibleStorage.DataStorage: an element with no geometry that only carries entities.
namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class DataStorage : Element
    {
        internal DataStorage() { }

        public static DataStorage Create(Document document)
        {
            return document.AddElement(new DataStorage());
        }
    }
}
