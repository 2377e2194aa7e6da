/*
 * Pairs a main assembly and the other instances of its type, held by MainAssemblyBase, with the
 * workshop configuration chosen for that main assembly, so a later pass can reuse that
 * configuration.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Detailing;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.SmartAssemblies
{
    public class MainAssemblyAndSecondariesWithMainConfig : MainAssemblyBase
    {
        /// <summary>
        /// Not set by the constructor; it stays null until a configuration is found and assigned
        /// for the main assembly.
        /// </summary>
        public DefaultWorkShopmanager MainAssemblyConfig;

        public MainAssemblyAndSecondariesWithMainConfig(AssemblyInstance mainAssemblie, List<AssemblyInstance> allAssembliesOfSameType) : base(mainAssemblie, allAssembliesOfSameType)
        {
        }
    }
}
