// Stand-in for Revit's Autodesk.Revit.UI.PushButton: a button that runs the IExternalCommand class it names, from the assembly file it names.
namespace Autodesk.Revit.UI
{
    public class PushButton : RibbonButton
    {
        internal PushButton(PushButtonData data, RibbonPanel panel) : base(data, RibbonItemType.PushButton, panel)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
        }

        public string AssemblyName { get; set; }

        public string ClassName { get; set; }

        public string AvailabilityClassName { get; set; }
    }
}
