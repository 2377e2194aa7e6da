using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class AssemblyUtils
    {
        /// <summary>
        /// The members of the naming category of the assembly, the category it is named after.
        /// </summary>
        public static List<Element> GetMainElementsOfAssembly(AssemblyInstance assemblyInstance)
        {
            return assemblyInstance.GetMemberIds()
                .Select(x => assemblyInstance.Document.GetElement(x))
                .Where(x => x?.Category != null && x.Category.Id == assemblyInstance.NamingCategoryId)
                .ToList();
        }
    }
}
