/*
 * Wraps a Revit Document in a settable property, with a parameterless constructor and one that
 * assigns the document on creation.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Forms
{
    public class WPF_DOC_HACk
    {
        private Document _projectDocument;
        public Document ProjectDocument
        {
            get { return _projectDocument; }
            set { _projectDocument = value; }
        }

        public WPF_DOC_HACk() { }
        public WPF_DOC_HACk(Document projectDocument)
        {
            ProjectDocument = projectDocument;
        }
    }
}
