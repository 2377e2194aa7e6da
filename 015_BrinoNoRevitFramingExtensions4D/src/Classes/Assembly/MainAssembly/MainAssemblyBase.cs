using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    /// <summary>
    /// The main instance of an assembly type, which carries the views, and the other instances of
    /// the type.
    /// </summary>
    public class MainAssemblyBase
    {
        public MainAssemblyBase(AssemblyInstance mainAssemblie, List<AssemblyInstance> allAssembliesOfMainType)
        {
            MainAssemblie = mainAssemblie;
            AllAssembliesOfMainType = allAssembliesOfMainType ?? new List<AssemblyInstance>();
        }

        public AssemblyInstance MainAssemblie { get; }

        public List<AssemblyInstance> AllAssembliesOfMainType { get; }
    }
}
