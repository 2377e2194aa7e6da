/*
 * Places family instances through the Document.Create overloads, activating the symbol first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace BrinoNo.ElementUtils
{
    /// <summary>
    /// Creation of elements, by kind.
    /// </summary>
    public static class CreateElementUtils
    {
        /// <summary>
        /// Places family instances, activating their type first.
        /// </summary>
        public static class CreateFamilyInstanceUtils
        {
            /// <summary>
            /// A symbol must be active before it can be placed. Activate changes the document, so
            /// an open transaction is needed.
            /// </summary>
            public static void ActivateSymbolIfNeeded(FamilySymbol familySymbol)
            {
                if (!familySymbol.IsActive)
                {
                    familySymbol.Activate();
                }
            }

            /// <summary>
            /// A free instance at a point, with no level or host.
            /// </summary>
            public static FamilyInstance NewFamilyInstance(Document document, XYZ location, FamilySymbol familySymbol, StructuralType structuralType)
            {
                ActivateSymbolIfNeeded(familySymbol);
                return document.Create.NewFamilyInstance(location, familySymbol, structuralType);
            }

            /// <summary>
            /// An instance at a point associated with the given level.
            /// </summary>
            public static FamilyInstance NewFamilyInstance(Document document, XYZ location, FamilySymbol familySymbol, Level level, StructuralType structuralType)
            {
                ActivateSymbolIfNeeded(familySymbol);
                return document.Create.NewFamilyInstance(location, familySymbol, level, structuralType);
            }

            /// <summary>
            /// An instance hosted by the given element, such as a wall, at the point, on the level.
            /// </summary>
            public static FamilyInstance NewFamilyInstance(Document document, XYZ location, FamilySymbol familySymbol, Element host, Level level, StructuralType structuralType)
            {
                ActivateSymbolIfNeeded(familySymbol);
                return document.Create.NewFamilyInstance(location, familySymbol, host, level, structuralType);
            }

            /// <summary>
            /// An instance on a face; referenceDirection orients it within the face's plane.
            /// </summary>
            public static FamilyInstance NewFamilyInstance(Document document, Face face, XYZ location, XYZ referenceDirection, FamilySymbol familySymbol)
            {
                ActivateSymbolIfNeeded(familySymbol);
                return document.Create.NewFamilyInstance(face, location, referenceDirection, familySymbol);
            }

            /// <summary>
            /// A line-based instance placed along the line on the level, such as a beam when the
            /// structural type says so.
            /// </summary>
            public static FamilyInstance NewFamilyInstance(Document document, Line line, FamilySymbol familySymbol, Level level, StructuralType structuralType)
            {
                ActivateSymbolIfNeeded(familySymbol);
                return document.Create.NewFamilyInstance(line, familySymbol, level, structuralType);
            }
        }
    }
}
