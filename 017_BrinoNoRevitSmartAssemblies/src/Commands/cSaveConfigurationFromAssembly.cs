using System.Linq;
using Autodesk.Revit.UI;
using BrinoNo.CommonControls.UI.TreeConfiguration;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// Saves the configuration of the selected assembly among the configurations, under the name
    /// the user gives; the instances of its type are made by it from now on.
    /// </summary>
    public class cSaveConfigurationFromAssembly : SmartAssembliesCommand
    {
        public override Result Start(UIApplication uiApp)
        {
            var repository = AssemblyViewConfigRepository.GetRepository(uiApp.ActiveUIDocument.Document);
            return EditFirstSelected(uiApp, "SaveSDCFromAssembly", info =>
            {
                var configuration = info.InstanceConfiguration.Configuration;
                var form = Ask("SaveSDCFromAssembly", Enumerable.Empty<string>(),
                    TreeConfigurationSelectionViewModel.GetNonExestingName(configuration.ConfigurationName, repository.GetConfigurations().Select(x => x.ConfigurationName)));
                if (form == null)
                {
                    return false;
                }
                configuration.ConfigurationName = info.ConfigurationName = form.ReturnValue;
                repository.Save(configuration);
                return true;
            });
        }
    }
}
