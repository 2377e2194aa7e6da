// Stand-in for Revit's Autodesk.Revit.DB.ElementType: a type that instances refer to through their type id.
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Duplicate treats a name as taken only among types of the same class and family name, then
    /// adds a copy made by CopyAs.
    /// </summary>
    public class ElementType : Element
    {
        internal ElementType() { }

        public virtual string FamilyName { get; internal set; } = string.Empty;

        internal System.Drawing.Bitmap PreviewImage { get; set; }

        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size)
        {
            if (PreviewImage == null) return null;
            return new System.Drawing.Bitmap(PreviewImage, size);
        }

        public virtual ElementType Duplicate(string name)
        {
            if (Document == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The type is not in a document.");
            if (string.IsNullOrEmpty(name)) throw new Autodesk.Revit.Exceptions.ArgumentException("The name is empty.", nameof(name));
            bool taken = Document.AllElements.OfType<ElementType>()
                .Any(t => t.GetType() == GetType() && t.FamilyName == FamilyName && t.Name == name);
            if (taken) throw new Autodesk.Revit.Exceptions.ArgumentException("The name is already in use for this element type.", nameof(name));
            return Document.AddElement(CopyAs(name));
        }

        /// <summary>
        /// A type of the same class, family, category and parameters, named so, in no document yet.
        /// </summary>
        internal ElementType CopyAs(string name)
        {
            ElementType copy = CreateCopy();
            copy.SetNameInternal(name);
            copy.FamilyName = FamilyName;
            copy.SetCategoryInternal(Category?.Id);
            foreach (Parameter p in Parameters)
                copy.AddParameter(p.Definition, p.StorageType, p.RawValue, p.IsReadOnly, p.Id);
            return copy;
        }

        internal virtual ElementType CreateCopy() => (ElementType)System.Activator.CreateInstance(GetType(), true);
    }
}
