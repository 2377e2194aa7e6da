/*
 * Runs the preselected-walls action: the static Execute hands the whole job to
 * Hellper.DimensionPreselectedFromSettingsXML and then reports success.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Revit.Extentions;
using BrinoNo.Revit.SmartDimensions.Common;
using BrinoNo.Revit.SmartDimensions.Core;
namespace BrinoNo.Revit.SmartDimensions.Applications
{
	/// <summary>
	/// Pour le traiement aes dimensions des murs présélectionnés
	/// </summary>
	[Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
	[Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
	public class PreselectedWallsDimensioning
	{
		
        public static Autodesk.Revit.UI.Result Execute(UIApplication uiApp, ref string message, ElementSet elements)
        {
            Hellper hellperCls = new Hellper();
            hellperCls.DimensionPreselectedFromSettingsXML(uiApp, elements);
            // Succeeded is returned whatever the helper did, and message is never written here.
            return Result.Succeeded;
        }
        
		private static void testSerialization()
		{
		}
	}
}
