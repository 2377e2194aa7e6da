using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Service
{
    /// <summary>
    /// Asks the user to pick elements the filter allows; Esc ends a pick with nothing.
    /// </summary>
    public class ElementPicker
    {
        private readonly UIDocument _uiDoc;
        private readonly ISelectionFilter _filter;

        public ElementPicker(UIDocument uiDoc, ISelectionFilter filter)
        {
            _uiDoc = uiDoc;
            _filter = filter;
        }

        public Element PickElement()
        {
            return PickElementWithStatusPromptMessage(string.Empty);
        }

        /// <summary>
        /// The element picked; null when the pick is cancelled.
        /// </summary>
        public Element PickElementWithStatusPromptMessage(string statusPrompt)
        {
            try
            {
                var reference = _uiDoc.Selection.PickObject(ObjectType.Element, _filter, statusPrompt ?? string.Empty);
                return _uiDoc.Document.GetElement(reference);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        /// <summary>
        /// The elements picked one after another until Esc, each once.
        /// </summary>
        public List<Element> SelectByOne()
        {
            var picked = new List<Element>();
            for (var element = PickElement(); element != null; element = PickElement())
            {
                if (picked.All(x => x.Id != element.Id))
                {
                    picked.Add(element);
                }
            }
            return picked;
        }
    }
}
