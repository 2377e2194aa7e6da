/*
 * Sets up shared global state for a smart-assemblies tool and then runs it. Start hands
 * StartWithProtection to the licensing manager as the action to run. That action stores the active
 * document and the smart-assemblies flag in the global settings, calls the metric/imperial
 * library-type initialisation, clears the cache, runs the optional setup action and starts the
 * command.
 */
using System;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D;
using BrinoNo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
using BrinoNo.Revit.FramingExtensions4D.Classes.StartUp;

namespace BrinoNo.Revit.SmartAssemblies.ExternalCommands.Init
{
    /// <summary>
    /// Runs one tool of the smart assemblies under licence protection, once the caller's setup has
    /// pointed the tool at its settings; Result holds the outcome.
    /// </summary>
    public class Core
    {
        private readonly ICommandStart _command;
        private readonly Action _toolSetupInjection;

        internal Core(UIApplication uiApp, ICommandStart command, Action toolSetupInjection)
        {
            UIApp = uiApp;
            _command = command;
            _toolSetupInjection = toolSetupInjection;
        }

        public Result Result { get; private set; } = Result.Failed;

        public UIApplication UIApp { get; private set; }

        public void Start()
        {
            LicencingManager.LaunchProtectedTool(StartWithProtection);
        }

        public void StartWithProtection()
        {
            // Reset first, so that a Core started again reports Failed if any later step throws,
            // rather than keeping an earlier outcome.
            Result = Result.Failed;
            var doc = UIApp.ActiveUIDocument.Document;
            GLOBAL_SETTINGS.DocumentStatic = doc;
            GLOBAL_SETTINGS.IsSmartAssemblies = true;
            FramingStartupUtils.InitalizeLibraryTypeByMetricImperial(doc);
            CacheManager.Clear();
            // Runs after the globals are set and the cache is cleared, and before the command
            // starts; a null action is skipped.
            _toolSetupInjection?.Invoke();
            Result = _command.Start(UIApp);
        }
    }
}
