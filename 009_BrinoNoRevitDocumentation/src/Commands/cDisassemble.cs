/*
 * Revit command that runs the SmartAssemblies cDissasemble tool through Core. Start wraps the
 * nested Disassemble start in Core and wires Core's SetSmartAssembliesToolSettingsPath into it as
 * CalledFromCLT before starting Core. This is the same wiring the assemblies configuration command
 * uses. Execute just forwards the application.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Documentation.Core;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.SmartAssemblies.Commands;
using BrinoNo.Revit.WPFStyles;
using System;
using ICommandStart = BrinoNo.Revit.FramingDimensioning.Plugin.Starts.ICommandStart;

namespace BrinoNo.Revit.Documentation.Commands
{
    /// <summary>
    /// Disassemble
    /// </summary>
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    class cDisassemble : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Autodesk.Revit.UI.Result Start(UIApplication uiApp)
        {
            Disassemble disassemble = new Disassemble();
            Core.Core core = new Core.Core(uiApp, disassemble);
            // Assigned before core.Start, so the callback is set whenever the nested start passes
            // it on.
            disassemble.CalledFromCLT = core.SetSmartAssembliesToolSettingsPath;
            core.Start();
            return core.Result;
        } 

        private class Disassemble : ICommandStart
        {
            public Action CalledFromCLT = null;

            public Result Start(UIApplication uiApp)
            {
                // A fresh cDissasemble is made per run, and CalledFromCLT is forwarded as is,
                // which is null if never assigned.
                return new cDissasemble().Start(uiApp, CalledFromCLT);
            }
        }
    }

}
