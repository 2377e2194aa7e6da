using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class ParameterCopier
    {
        /// <summary>
        /// Gives the inserted element the values of the source's parameters of the group, to its
        /// writable parameters of the same name; with type also those of the source's type, and
        /// overwrite also where the inserted element already has a value.
        /// </summary>
        public static void CopyParametersFromConnectsToInsertedElement(Element source, Element inserted, ForgeTypeId groupTypeId, bool type, bool overwrite)
        {
            Element sourceType = type ? ElementInfoUtils.GetObjectTypeAsElement(source, null) : null;
            foreach (Element from in new[] { source, sourceType })
            {
                if (from == null)
                {
                    continue;
                }
                foreach (Parameter parameter in from.Parameters)
                {
                    Parameter target = inserted.LookupParameter(parameter.Definition.Name);
                    if (parameter.Definition.GetGroupTypeId() == groupTypeId && parameter.HasValue && target != null && !target.IsReadOnly && (overwrite || !target.HasValue))
                    {
                        ParameterUtilsAc.SetParameterValue(target, ParameterUtilsAc.GetParameterValue(parameter));
                    }
                }
            }
        }
    }
}
