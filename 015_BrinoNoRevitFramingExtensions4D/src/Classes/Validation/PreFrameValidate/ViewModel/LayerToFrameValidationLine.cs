/*
 * Holds one row of a validation result: the Revit element checked, its message, category, name, id
 * as text, a resolution text and a UI selection flag, all as plain settable properties.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Validation.PreFrameValidate.ViewModel
{
    public class LayerToFrameValidationLine : IValidationResultBase, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        public Element Element { get; set; }
        public string Message { get; set; }
        public string Category { get; set; }
        public string ElementName { get; set; }
        public string ElementId { get; set; }
        public bool IsSelectedInUI { get; set; }
        public string Resolution { get; set; }
    }
}
