using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Tells which configured view a view was made for: by the kind and name of the view settings
    /// kept on the view.
    /// </summary>
    public static class UniqueComparer
    {
        public static string GetKey(AssemblyViewConfigItem item)
        {
            return item.AssemblieViewType + "|" + item.ViewName;
        }

        public static bool IsEqual(AssemblyViewConfigItem item, View view)
        {
            var persisted = SmartViewInfo<SmartViewConfigItem>.GetPersisted(view)?.SmartViewConfigItem;
            return item != null && persisted != null && GetKey(persisted) == GetKey(item);
        }
    }
}
