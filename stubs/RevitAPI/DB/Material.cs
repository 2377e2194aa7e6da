// Stand-in for Revit's Autodesk.Revit.DB.Material: a named material element.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        internal Material() { SetCategoryInternal(BuiltInCategory.OST_Materials); }

        /// <summary>
        /// The class the material is listed under, such as "Wood" or "Metal".
        /// </summary>
        public string MaterialClass { get; set; } = string.Empty;

        public static ElementId Create(Document document, string name)
        {
            if (string.IsNullOrEmpty(name) || document.AllElements.OfType<Material>().Any(m => m.Name == name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The name is empty or already in use.", nameof(name));
            var material = new Material();
            material.SetNameInternal(name);
            return document.AddElement(material).Id;
        }
    }
}
