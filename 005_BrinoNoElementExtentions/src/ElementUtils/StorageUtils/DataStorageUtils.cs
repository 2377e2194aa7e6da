using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace BrinoNo.ElementUtils.StorageUtils
{
    public static class DataStorageUtils
    {
        /// <summary>
        /// The valid entities of the schema held by the document's data storages.
        /// </summary>
        public static List<Entity> GetSchemaEntities(Document document, Schema schema)
        {
            return new FilteredElementCollector(document).OfClass(typeof(DataStorage)).Cast<DataStorage>()
                .Select(ds => ds.GetEntity(schema)).Where(e => e != null && e.IsValid()).ToList();
        }
    }
}
