/*
 * Copies element types from a template project file into the active document and skips any type
 * whose key already appears there. Subclasses choose the candidate types through Takes and name
 * the transaction through TransactionNameKey. Start reads the path from RevitTemplateSettings,
 * opens the file and collects the document's keys. It then filters the template's types and copies
 * them in one call inside Change. The template is closed without saving in every case.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Brings types from the Revit template project into the document: those the command takes,
    /// but none of a kind and name the document has already.
    /// </summary>
    public abstract class TemplateTransferCommand : SmartAssembliesCommand
    {
        /// <summary>
        /// Passed to Change as the name of the transaction that does the copy.
        /// </summary>
        protected abstract string TransactionNameKey { get; }

        /// <summary>
        /// Applied to each element type of the template. Only types for which it returns true can
        /// be copied.
        /// </summary>
        protected abstract bool Takes(ElementType type);

        public override Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var path = RevitTemplateSettings.Get().TemplateFilePath;
            // If the path is empty or the file is missing, Tell is given the path, the template is
            // never opened and the result is Failed.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Tell("messageNoTemplateProject", path);
                return Result.Failed;
            }
            // From here on the template is open, so closing it is placed in a finally block. That
            // way it also closes when collecting or copying throws.
            var template = uiApp.Application.OpenDocumentFile(path);
            try
            {
                var present = new FilteredElementCollector(doc).WhereElementIsElementType().Select(Key).ToList();
                // A template type is taken only if its key is absent from the document. For
                // example, a symbol of family Tag named Standard gives the key
                // "FamilySymbol:Tag:Standard" and is skipped when the document has that key. The
                // ids are gathered before the transaction starts.
                var ids = new FilteredElementCollector(template).WhereElementIsElementType().Cast<ElementType>()
                    .Where(x => Takes(x) && !present.Contains(Key(x))).Select(x => x.Id).ToList();
                return Change(doc, TransactionNameKey, transaction =>
                {
                    // When nothing is left to copy, no copy is attempted and the result is still
                    // Succeeded.
                    if (ids.Any())
                    {
                        // The identity transform and default paste options copy the types as they
                        // are.
                        ElementTransformUtils.CopyElements(template, ids, doc, Transform.Identity, new CopyPasteOptions());
                    }
                    return Result.Succeeded;
                });
            }
            finally
            {
                // false closes the template without saving it.
                template.Close(false);
            }
        }

        /// <summary>
        /// The parameter is an Element because the document's collector yields elements. For a
        /// non-ElementType the cast gives null, and that middle part becomes empty in the
        /// concatenation.
        /// </summary>
        private static string Key(Element type)
        {
            return type.GetType().Name + ":" + (type as ElementType)?.FamilyName + ":" + type.Name;
        }
    }
}
