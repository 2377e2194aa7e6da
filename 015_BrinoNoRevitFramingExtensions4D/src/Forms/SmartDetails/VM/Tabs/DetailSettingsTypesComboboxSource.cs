/*
 * Holds two lists of type entries that a data-bound view can use as combobox sources, and raises
 * PropertyChanged whenever either list is replaced. Neither list takes part in XML serialization.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class DetailSettingsTypesComboboxSource : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty list rather than null, so a binding that reads it before any
        /// assignment sees no items.
        /// </summary>
        private List<BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM.ElementAndIdAndName> _allStructuralTypes = new List<BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM.ElementAndIdAndName>();
        /// <summary>
        /// XmlSerializer skips this property, so after deserialization it holds the initial empty
        /// list.
        /// </summary>
        [XmlIgnore]
        public List<BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM.ElementAndIdAndName> AllStructuralTypes
        {
            get => _allStructuralTypes;
            set
            {
                _allStructuralTypes = value;
                // CallerMemberName fills in "AllStructuralTypes". Only assigning a new list
                // notifies; adding to or removing from the current list raises nothing.
                OnPropertyChanged();
            }
        }

        private List<BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM.ElementAndIdAndName> _lineBasedTypes= new List<BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM.ElementAndIdAndName>();

        [XmlIgnore]
        public List<BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM.ElementAndIdAndName> LineBasedTypes
        {
            get => _lineBasedTypes;
            set
            {
                _lineBasedTypes = value;
                OnPropertyChanged();
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // With no subscribers the event is null, and the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
