using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    /// <summary>
    /// What the views of an assembly are laid out by: the assembly's coordinate system and whether
    /// it is one of the assemblies whose views are always set up anew.
    /// </summary>
    public class AssemblyData
    {
        public AssemblyData(AssemblyInstance assembly, bool specialCase = false)
        {
            Assembly = assembly;
            AssemblyTransform = assembly?.GetTransform();
            _specialCase = specialCase;
        }

        private readonly bool _specialCase;

        public AssemblyInstance Assembly { get; }

        public Transform AssemblyTransform { get; set; }

        public bool SpecialCaseSmartAssemblies()
        {
            return _specialCase;
        }
    }
}
