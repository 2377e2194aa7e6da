using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using BrinoNo.Revit.SmartAssemblies.Resources;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Edits the dimensioning settings of the selected assembly's own configuration in the settings
    /// tree; OK keeps them on the instances of its type.
    /// </summary>
    public class cOpenAssInstanceConfig : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            return EditFirstSelected(uiApp, "EditConfiguration", info =>
            {
                var configuration = info.InstanceConfiguration;
                if (configuration.DimensionConfigurations == null || !configuration.DimensionConfigurations.Any())
                {
                    configuration.DimensionConfigurations = new List<SmartAssembliesSettingsVM> { new SmartAssembliesSettingsVM() };
                }
                return cWorkShopDrawing.ShowSettingsTree(configuration.DimensionConfigurations.First(), ImageSources.EditConfiguration16x16) == true;
            });
        }
    }
}
