/*
 * Two-state value, On or Off, for toggling menu items.
 */
namespace BrinoNo.Common.UI.RevitMenuItems
{
    public enum ToggleStatus
    {
        On, Off
    }
}
