using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.Common.Forms;
using BrinoNo.Revit.Extentions.Utilities;
using BrinoNo.Revit.FramingDimensioning.Plugin.Starts;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using BrinoNo.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using BrinoNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.SmartAssemblies;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.SmartAssemblies.ExternalCommands.Init;

namespace BrinoNo.Revit.SmartAssemblies.Commands
{
    /// <summary>
    /// A tool of the smart assemblies. Started with the action that points it at its settings, it
    /// runs through the tool's Core behind the licence check; the Core then calls Start(uiApp).
    /// </summary>
    public abstract class SmartAssembliesCommand : ICommandStart
    {
        public Result Start(UIApplication uiApp, Action toolSetupInjection)
        {
            var core = new Core(uiApp, this, toolSetupInjection);
            core.Start();
            return core.Result;
        }

        public abstract Result Start(UIApplication uiApp);

        /// <summary>
        /// The selected assemblies and the assemblies of the selected members; when there is none
        /// the user is told to select them.
        /// </summary>
        protected static List<AssemblyInstance> GetSelectedAssemblies(UIDocument uiDoc)
        {
            var assemblies = SelectedAssemblies(uiDoc);
            if (!assemblies.Any())
            {
                Tell("messageSelectAssemblies");
            }
            return assemblies;
        }

        internal static List<AssemblyInstance> SelectedAssemblies(UIDocument uiDoc)
        {
            return SelectionUtils.GetSelectionElements(uiDoc)
                .Select(x => x as AssemblyInstance ?? uiDoc.Document.GetElement(x.AssemblyInstanceId) as AssemblyInstance)
                .Where(x => x != null).GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// The instances of the types of the assemblies.
        /// </summary>
        protected static List<AssemblyInstance> GetAllOfTheirTypes(IEnumerable<AssemblyInstance> assemblies)
        {
            return assemblies.GroupBy(x => x.AssemblyTypeName).SelectMany(x => FramingAssemblyManagerUtils.GetAllAssemblyInstancesOfSameType(x.First())).ToList();
        }

        protected static void Tell(string key, params object[] args)
        {
            MessageBoxUtilities.ShowMessage1(Localization.GetString(key, args), MessageBoxIcon.Information);
        }

        /// <summary>
        /// Makes the change in one transaction, named by the key, kept when it succeeds.
        /// </summary>
        protected static Result Change(Document doc, string nameKey, Func<Transaction, Result> change)
        {
            using (var transaction = new Transaction(doc, Localization.GetString(nameKey)))
            {
                transaction.Start();
                var result = change(transaction);
                if (result == Result.Succeeded)
                {
                    transaction.Commit();
                }
                else
                {
                    transaction.RollBack();
                }
                return result;
            }
        }

        /// <summary>
        /// Makes the views of the assemblies' types that their configurations set out and are
        /// missing, on the main instance of each type.
        /// </summary>
        protected static Result UpdateViews(Document doc, List<AssemblyInstance> assemblies, Transaction transaction)
        {
            return new DetailViewBatchUpdater(doc).CreateUpdateDetailViews(assemblies, transaction, false);
        }

        /// <summary>
        /// The assemblies are made by the configuration of the name from now on.
        /// </summary>
        protected static void SetConfiguration(List<AssemblyInstance> assemblies, string name)
        {
            assemblies.ForEach(x => new AssemblyInfo { ConfigurationName = name }.PersistOn(x));
        }

        /// <summary>
        /// What the assembly keeps, with a configuration of its own made from the one it is made
        /// by when it has none yet; null, and the user told, when it has no configuration at all.
        /// </summary>
        protected static AssemblyInfo GetWithInstanceConfiguration(AssemblyInstance assembly)
        {
            var info = AssemblyInfo.Get(assembly);
            if (info.InstanceConfiguration == null)
            {
                var configuration = AssemblyViewConfigRepository.GetRepository(assembly.Document).GetConfiguration(info.ConfigurationName ?? "");
                info.InstanceConfiguration = configuration == null ? null
                    : new AssemblyInstanceConfiguration { Configuration = configuration, DimensionConfigurations = SmartAssembliesCache.GetAllDimensioningConfigsFull(assembly.Document) };
            }
            if (info.InstanceConfiguration == null)
            {
                Tell("messageAssemblyHasNoConfiguration", assembly.AssemblyTypeName);
                return null;
            }
            return info;
        }

        /// <summary>
        /// Lets the edit change what the first selected assembly keeps, with its own configuration,
        /// and keeps the result on the instances of its type; cancelled when the edit says no.
        /// </summary>
        protected static Result EditFirstSelected(UIApplication uiApp, string nameKey, Func<AssemblyInfo, bool> edit)
        {
            var assembly = GetSelectedAssemblies(uiApp.ActiveUIDocument).FirstOrDefault();
            var info = assembly == null ? null : GetWithInstanceConfiguration(assembly);
            if (info == null || !edit(info))
            {
                return Result.Cancelled;
            }
            return Change(assembly.Document, nameKey, transaction =>
            {
                GetAllOfTheirTypes(new[] { assembly }).ForEach(info.PersistOn);
                return Result.Succeeded;
            });
        }

        /// <summary>
        /// Asks for one of the choices, and a name too when one is given to start from; null when
        /// the user cancels.
        /// </summary>
        protected static FormGetValueComboBox Ask(string captionKey, IEnumerable<string> choices, string name = null)
        {
            var form = new FormGetValueComboBox(Localization.GetString(captionKey), typeof(string));
            form.comboBoxValues.Items.AddRange(choices.Cast<object>().ToArray());
            form.comboBoxValues.Visible = form.comboBoxValues.Items.Count > 0;
            form.comboBoxValues.SelectedIndex = form.comboBoxValues.Items.Count > 0 ? 0 : -1;
            form.labelValue.Visible = form.textBoxValue.Visible = name != null;
            form.textBoxValue.Text = name ?? "";
            form.ForceTextNotNull = name != null;
            return form.ShowDialog() == DialogResult.OK ? form : null;
        }
    }
}
