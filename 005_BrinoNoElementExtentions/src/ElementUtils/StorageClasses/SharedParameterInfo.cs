using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils.StorageClasses
{
    /// <summary>
    /// A shared parameter found in a document: its definition, the categories whose elements carry
    /// it and whether it sits on instances (true) or on types (false).
    /// </summary>
    public class SharedParameterInfo
    {
        public Definition ParameterDefinition;
        public bool isInstance;
        public List<Category> Categories = new List<Category>();

        public System.Guid Guid { get; private set; }

        /// <summary>
        /// Gathers the shared parameters on the document's elements, one entry per GUID. With
        /// visibleOnly, parameters whose definition is hidden are left out.
        /// </summary>
        public static List<SharedParameterInfo> GetSharedParameterInfoDefinitions(Document document, bool visibleOnly)
        {
            var result = new List<SharedParameterInfo>();
            if (document == null) return result;
            var byGuid = new Dictionary<System.Guid, SharedParameterInfo>();
            var elements = new FilteredElementCollector(document).WhereElementIsNotElementType().ToElements()
                .Concat(new FilteredElementCollector(document).WhereElementIsElementType().ToElements());
            foreach (Element element in elements) {
                foreach (Parameter parameter in element.Parameters) {
                    if (parameter == null || !parameter.IsShared) continue;
                    if (visibleOnly && ParameterUtilsAc.IsParameterHidden(parameter.Definition)) continue;
                    if (!byGuid.TryGetValue(parameter.GUID, out SharedParameterInfo info)) {
                        info = new SharedParameterInfo { ParameterDefinition = parameter.Definition, Guid = parameter.GUID };
                        byGuid.Add(parameter.GUID, info);
                        result.Add(info);
                    }
                    if (!(element is ElementType)) info.isInstance = true;
                    Category category = element.Category;
                    if (category != null && !info.Categories.Any(c => c.Id == category.Id)) info.Categories.Add(category);
                }
            }
            return result;
        }
    }
}
