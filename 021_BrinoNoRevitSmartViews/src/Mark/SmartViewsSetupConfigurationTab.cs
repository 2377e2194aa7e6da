/*
 * Defines two tabs on the same mouse-move image tab base, one for smart views setup and one for
 * the detail view. Each constructor sets only a fixed TAG and a localized display name.
 */
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;



namespace BrinoNo.Revit.SmartViews.Mark
{
    public class SmartViewsSetupConfigurationTab : MouseMoveChangeImageTabBase
    {
        public SmartViewsSetupConfigurationTab() : base()
        {

            // TAG repeats the class name, as it does in the detail view tab.
            TAG = "SmartViewsSetupConfigurationTab";
            DisplayName = Ac.Mui.Localization.GetString("TabNameSmartViewsSetup");

        }
    }
    public class SmartViewsDetailViewConfigurationTab : MouseMoveChangeImageTabBase
    {
        public SmartViewsDetailViewConfigurationTab() : base()
        {

            TAG = "SmartViewsDetailViewConfigurationTab";
            DisplayName = Ac.Mui.Localization.GetString("TabNameSmartViewsDetailView");

        }
    }


}
