// Stand-in for Revit's Autodesk.Revit.DB.Settings: document-wide settings, here the category table.
namespace Autodesk.Revit.DB
{
    public class Settings
    {
        private Categories _categories;

        internal Settings(Document document) { Document = document; }

        internal Document Document { get; }

        public Categories Categories => _categories ?? (_categories = new Categories(Document));
    }
}
