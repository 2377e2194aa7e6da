using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Brings the annotation symbols of the template project (tags, title blocks and the other
    /// annotation family types) into the document, with their families.
    /// </summary>
    public class cLoadAnnotationSymbols : TemplateTransferCommand
    {
        protected override string TransactionNameKey => "cTransferAnnotations";

        protected override bool Takes(ElementType type)
        {
            return type is FamilySymbol && type.Category?.CategoryType == CategoryType.Annotation;
        }
    }
}
