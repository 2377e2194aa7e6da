using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartAssemblies.TMP.Rebars;
using BrinoNo.Revit.SmartAssemblies.TMP.Rebars.Options;
using RevitRebar = Autodesk.Revit.DB.Structure.Rebar;

namespace BrinoNo.Revit.SmartAssemblies.Commands.Rebar
{
    /// <summary>
    /// Sets an image of its shape, drawn by the rebar image options, on each bar the command
    /// takes, and tells how many were set.
    /// </summary>
    public abstract class RebarImagesCommand : SmartAssembliesCommand
    {
        protected abstract string TransactionNameKey { get; }

        /// <summary>
        /// The bars to set images on; null when the user has to select first (and was told).
        /// </summary>
        protected abstract List<RevitRebar> GetRebars(UIDocument uiDoc);

        public override Result Start(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            var rebars = GetRebars(uiApp.ActiveUIDocument);
            if (rebars == null)
            {
                return Result.Cancelled;
            }
            var options = new RebarImageOptionsProvider().Get();
            var done = 0;
            var result = Change(doc, TransactionNameKey, transaction =>
            {
                done = new RebarImageGenerator(doc, options).Generate(rebars);
                return Result.Succeeded;
            });
            Tell("messageRebarImagesSet", done, rebars.Count, options.ParameterName);
            return result;
        }

        /// <summary>
        /// The selected elements the filter takes; null, and the user told, when none is selected.
        /// </summary>
        protected static List<T> GetSelected<T>(UIDocument uiDoc, string messageKey) where T : Autodesk.Revit.DB.Element
        {
            var selected = BrinoNo.ElementUtils.SelectionUtils.GetSelectionElements(uiDoc).OfType<T>().ToList();
            if (!selected.Any())
            {
                Tell(messageKey);
                return null;
            }
            return selected;
        }
    }
}
