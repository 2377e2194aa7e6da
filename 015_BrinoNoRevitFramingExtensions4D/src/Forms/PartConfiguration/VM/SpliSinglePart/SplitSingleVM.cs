using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using BrinoNo.Revit.WPFStyles.Base;
using BrinoNo.Utilities;
using Ac.Mui;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using WindowsInput;
using WindowsInput.Native;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SpliSinglePart
{
    /// <summary>
    /// View model for the modeless split window. At most one window exists at a time, tracked
    /// through the static modelessSplitForm.
    /// </summary>
    public class SplitSingleVM
    {

        private HorizontalSheathingDirection horizontalSheatingPlacementDirection = HorizontalSheathingDirection.FromStart;
        [XmlIgnore]
        public static HorizontalSheathingDirection LastPickedHorizontalSheatingPlacementDirection;
        [XmlIgnore]
        public static SpliSinglePartForm modelessSplitForm;

        public HorizontalSheathingDirection HorizontalSheatingPlacementDirection
        {
            get
            {
                return horizontalSheatingPlacementDirection;
            }
            set
            {
                horizontalSheatingPlacementDirection = value;
                // Each set also updates the static last-picked value, so other code can read the
                // latest choice without this instance.
                LastPickedHorizontalSheatingPlacementDirection = value;
            }
        }

        public SplitSingleVM() { }
        [XmlIgnore]
        public ICommand CloseCommand { get { return new RelayCommandWithRS(o => ((Window)o).Close()); } }

        /// <summary>
        /// Returns false without doing anything while a split window is already open. Otherwise it
        /// restores the saved direction and shows a new window.
        /// </summary>
        public bool ShowSpliPartForm()
        {
            if (!IsFormShowing())
            {
                try
                {
                    // A missing or unreadable settings file is ignored, and the default direction
                    // FromStart stays in place.
                    var settings = AppDomainUtils.ApplicationData.DeserializeXml(typeof(SplitSingleVM), "SplitSingleWindowDataSettings.xml") as SplitSingleVM;
                    if (settings != null)
                    {
                        HorizontalSheatingPlacementDirection = settings.HorizontalSheatingPlacementDirection;
                    }
                }
                catch { }

                modelessSplitForm = new SpliSinglePartForm();
                modelessSplitForm.DataContext = this;
                modelessSplitForm.Title = Localization.GetString("globalMessageSelectPartToSplit");
                BrinoNo.Common.UI.RevitOwnerWindowHandler.SetOwner(modelessSplitForm);
                BrinoNo.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(modelessSplitForm, "SplitSingleWindowSettings.xml");
                modelessSplitForm.Closing += FormClosing;
                // The window stays on top but does not take focus, so the user can keep picking in
                // the Revit view while it is open.
                modelessSplitForm.Topmost = true;
                modelessSplitForm.ShowActivated = false;
                modelessSplitForm.Show();
                return true;
            }
            return false;
        }

        public static bool IsFormShowing()
        {
            return modelessSplitForm != null;
        }

        public void Close()
        {
            if (IsFormShowing())
            {
                modelessSplitForm.Close();
            }
        }

        public void FormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                Window wnd = (Window)sender;
                // The static is cleared here so that IsFormShowing turns false and a new window
                // can be opened later.
                modelessSplitForm = null;

                var sim = new InputSimulator();
                // A simulated Escape is sent on close, so that any selection still running in
                // Revit receives Escape. Failures are swallowed so the close itself is never
                // blocked.
                sim.Keyboard.KeyPress(VirtualKeyCode.ESCAPE);
            }
            catch
            {
            }
        }
    }
}
