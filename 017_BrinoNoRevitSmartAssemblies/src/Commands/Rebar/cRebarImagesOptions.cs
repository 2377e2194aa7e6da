/*
 * Shows the stored rebar image options in a dialog and saves them only when the dialog returns
 * true.
 */
using Autodesk.Revit.UI;
using BrinoNo.Revit.SmartAssemblies.TMP.Rebars.Options;

namespace BrinoNo.Revit.SmartAssemblies.Commands.Rebar
{
    /// <summary>
    /// Edits the rebar image options; OK keeps them.
    /// </summary>
    public class cRebarImagesOptions : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var provider = new RebarImageOptionsProvider();
            var options = provider.Get();
            // A false or null dialog result cancels before Persist, so nothing is saved.
            if (ImageGeneratorOptionsSevice.ShowOptions(options) != true)
            {
                return Result.Cancelled;
            }
            provider.Persist(options);
            return Result.Succeeded;
        }
    }
}
