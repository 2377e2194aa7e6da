using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData
{
    /// <summary>
    /// The sort data an element keeps in the extensible storage schema of Schema_GUID.
    /// </summary>
    public class SMElementData
    {
        public const string Schema_GUID = "8E3E3C29-0F6B-4C3B-9F39-5A7C6B0D2E41";

        /// <summary>
        /// Null when the element carries no sort data.
        /// </summary>
        public static SMElementData Load(Element element)
        {
            Schema schema = Schema.Lookup(new Guid(Schema_GUID));
            if (schema == null || element == null)
                return null;
            Entity entity = element.GetEntity(schema);
            return entity != null && entity.IsValid() ? new SMElementData() : null;
        }
    }
}
