using System.ComponentModel;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    /// <summary>
    /// How the members of a frame are named and marked for the CNC machine.
    /// </summary>
    public class NamingRule : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
