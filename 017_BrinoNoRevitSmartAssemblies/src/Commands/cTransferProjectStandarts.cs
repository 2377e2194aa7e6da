using Autodesk.Revit.DB;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Brings the system family types of the template project (view, dimension, text and the other
    /// types that are not loaded families) into the document.
    /// </summary>
    public class cTransferProjectStandarts : TemplateTransferCommand
    {
        protected override string TransactionNameKey => "cTransferStandards";

        protected override bool Takes(ElementType type)
        {
            return !(type is FamilySymbol);
        }
    }
}
