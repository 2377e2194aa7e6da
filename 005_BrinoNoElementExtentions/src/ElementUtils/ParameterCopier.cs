using Autodesk.Revit.DB;

namespace BrinoNo.ElementUtils
{
    public static class ParameterCopier
    {
        /// <summary>
        /// Gives the inserted element the values of the source's parameters of the group, to its
        /// writable parameters of the same name (with useParameterNameMapper; else of the same
        /// definition); with copyAll also those of the source's type, and also where the inserted
        /// element already has a value.
        /// </summary>
        public static void CopyParametersFromConnectsToInsertedElement(Element source, Element inserted, ForgeTypeId groupTypeId, bool copyAll, bool useParameterNameMapper)
        {
            Element sourceType = copyAll ? ElementInfoUtils.GetObjectTypeAsElement(source, null) : null;
            foreach (Element from in new[] { source, sourceType })
            {
                if (from == null)
                {
                    continue;
                }
                foreach (Parameter parameter in from.Parameters)
                {
                    Parameter target = useParameterNameMapper ? inserted.LookupParameter(parameter.Definition.Name) : inserted.get_Parameter(parameter.Definition);
                    if (parameter.Definition.GetGroupTypeId() == groupTypeId && parameter.HasValue && target != null && !target.IsReadOnly && (copyAll || !target.HasValue))
                    {
                        ParameterUtilsAc.SetParameterValue(target, ParameterUtilsAc.GetParameterValue(parameter));
                    }
                }
            }
        }
    }
}
