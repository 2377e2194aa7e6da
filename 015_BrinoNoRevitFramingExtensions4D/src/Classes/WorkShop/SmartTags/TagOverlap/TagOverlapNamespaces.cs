namespace BrinoNo.Revit.FramingExtensions4D.Classes.Managers
{
}

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Exceptions
{
}

namespace BrinoNo.Revit.FramingExtensions4D.Frame.AssemblyView.IViewEditor
{
}
