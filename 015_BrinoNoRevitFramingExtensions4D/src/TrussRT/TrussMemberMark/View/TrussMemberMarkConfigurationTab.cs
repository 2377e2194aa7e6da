/*
 * A truss member mark configuration tab whose tag is fixed and whose display name is supplied by
 * the caller.
 */
namespace BrinoNo.Revit.FramingExtensions4D.TrussRT.TrussMemberMark.View
{
	using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

	public class TrussMemberMarkConfigurationTab : MouseMoveChangeImageTabBase
	{
		public TrussMemberMarkConfigurationTab(string displayName)
		{
			this.TAG = "TrussMemberMarkConfigurationTab";
			this.DisplayName = displayName;
		}
	}
}
