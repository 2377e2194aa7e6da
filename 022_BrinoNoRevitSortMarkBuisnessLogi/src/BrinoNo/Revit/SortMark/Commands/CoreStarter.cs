/*
 * Fills a new Core.Core with the command's action and hooks, starts it and returns its Result.
 */
using Autodesk.Revit.UI;
using BrinoNo.Common.Excecutors.Implementations;
using BrinoNo.Common.UI;

namespace BrinoNo.Revit.SortMark.Commands
{
	/// <summary>
	/// Runs one Core action, named by the caption key, behind the licence check.
	/// </summary>
	internal static class CoreStarter
	{
		internal static Result Start(UIApplication UiApp, string action, string captionKey, System.Action toolSetupInjection,
			ActionExecutor actionExecutor = null, ModlessWindowDocumentChangingHelper modlesChangingHelper = null)
		{
			Core.Core core = new Core.Core();
			// UiApp and the transaction group name, the localized text of captionKey, are set on
			// the type rather than the instance, so they are shared and must be set before Start.
			Core.Core.UiApp = UiApp;
			core.Action = action;
			Core.Core.TransactionGroupName = Ac.Mui.Localization.GetString(captionKey);
			core.CalledFromCLT = toolSetupInjection;
			core.ActionExecutor = actionExecutor;
			core.ModlesChangingHelper = modlesChangingHelper;
			core.Start();
			return core.Result;
		}
	}
}
