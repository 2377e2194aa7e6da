using Ac.Mui;
using Autodesk.Revit.UI;
using BrinoNo.Common.Command;
using BrinoNo.Revit.Excel2R.Commands;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Revit.Extentions.Nlm;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Excel2R.Core
{
    /// <summary>
    /// Runs one command under licence protection after setting culture, language and the
    /// application domain; Result holds the outcome (Failed when the licence refuses).
    /// </summary>
    public class Core
    {
        /// <summary>
        /// The command run once the licence check lets it through.
        /// </summary>
        public ICommandStart Command { get; set; }

        public Result Result { get; private set; } = Result.Failed;

        public void Start(ICommandStart command)
        {
            Command = command;
            Result = Result.Failed;
            LicencingManager.LaunchProtectedTool(StartWithProtection);
        }

        public void StartWithProtection()
        {
            StartProtected();
        }

        private void StartProtected()
        {
            Result = Result.Failed;

            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
            Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            Ac.Mui.Utils.Culture.SetEnglishDecimalNumberFormat();
            ConfigAppDomain.InitAppDomain(Localization.Language, Properties.Resources.ApplicationData_ProductDOC2,
                Properties.Resources.ApplicationData_SubProductDOC2, CommandEHelp.GetHelpURL(), CurrentComponent.Component.DisplayName);

            Nl.ResetTimer(CurrentPackage.Package);

            Result = Command.Start();
        }
    }
}
