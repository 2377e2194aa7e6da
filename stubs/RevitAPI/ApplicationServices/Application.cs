// Stand-in for Revit's Autodesk.Revit.ApplicationServices.Application: the running session with its open documents.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        private readonly List<Document> _documents = new List<Document>();

        internal Application() { }

        public double ShortCurveTolerance => Line.ShortCurveTolerance;

        /// <summary>
        /// The add-in whose code runs (one id for the session here).
        /// </summary>
        public AddInId ActiveAddInId { get; internal set; } = new AddInId(new System.Guid("5E2F7A10-3C4B-4D6E-8F90-A1B2C3D4E5F6"));

        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();

        public string SharedParametersFilename { get; set; } = string.Empty;

        public ProductType Product { get; internal set; } = ProductType.Revit;

        /// <summary>
        /// The shared parameter file named by SharedParametersFilename; null when there is none.
        /// </summary>
        public DefinitionFile OpenSharedParameterFile() => DefinitionFile.Open(SharedParametersFilename);

        /// <summary>
        /// Opens the project file (see ModelXml) in the session, beside the active document.
        /// </summary>
        public Document OpenDocumentFile(string modelPath)
        {
            Document document = ModelXml.Load(modelPath, this);
            _documents.Add(document);
            return document;
        }

        internal Document ActiveDocument { get; private set; }

        internal void Activate(Document document)
        {
            if (document == null)
            {
                ActiveDocument = null;
                return;
            }
            if (!_documents.Contains(document)) _documents.Add(document);
            document.Application = this;
            ActiveDocument = document;
        }
    }
}
