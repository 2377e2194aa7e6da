/*
 * A WPF user control that hosts a Windows Forms grid through its host element and fills that grid
 * with either BIM or product entries, chosen by a mode string given at construction. The
 * constructor builds and fills the grid. ShowDialog wraps the control in a new modal WPF window
 * whose title follows the same mode, then reports success to Revit.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data;
using BrinoNo.Global;
using System.Windows.Interop;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using BrinoNo.Utilities;
using Ac.Products.Licence;
using System.Windows.Forms;
using Ac.Products;
using Ac.Mui;
using BrinoNo.T4RAdds;
using BrinoNo.Revit.SmartSheets.UserControls;



namespace BrinoNo.Revit.SmartSheets.Forms.UserControls
{
	/// <summary>
	/// Interaction logic for UCEvbeVik.xaml
	/// </summary>
	public partial class UCEvbeVik : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// A single grid instance is created with the control; the constructor docks it to fill the
		/// host and makes it the host's child.
		/// </summary>
		UserControlT4R UCgrid = new UserControlT4R();
		public DialogResult dialogResult = DialogResult.OK;
		public FormExitCodes ExitCode = FormExitCodes.OK;
		string _mode = string.Empty;
		internal static Dictionary<string, List<EvbeVikItem>> allToolsExtentions = new Dictionary<string, List<EvbeVikItem>>();
        internal static Dictionary<string, List<EvbeVikItem>> allToolsBimExtentions = new Dictionary<string, List<EvbeVikItem>>();
        public UCEvbeVik(string mode)
		{
			InitializeComponent();
			LicenceState L = Manager.GetLicenceState(CurrentPackage.Package);
			
			UCgrid.Dock = DockStyle.Fill;
			host.Child = UCgrid;
			// The mode is kept because ShowDialog reads it later to choose the window title. Only
			// the exact string "BIM" takes the BIM branch; any other value, including empty, fills
			// products.
			_mode = mode;
			if(_mode == "BIM")
            {
				UCgrid.FillT4R("BIM");
				// Selects the first category once the BIM data is filled; the products branch
				// leaves the selection as it is.
				UCgrid.comboBoxCategories.SelectedIndex = 0;
				UCgrid.flowLayoutPanelForToolsAdds.Focus();
            }
            else
            {
				UCgrid.FillT4R("products");
			}
			

		}

		// Result - returns Revit API analog for the window result
		internal Autodesk.Revit.UI.Result ShowDialog()
		{
			// Each call builds a fresh window and sets this control as its content.
			System.Windows.Window form = new System.Windows.Window();
			form.Content = this;
			form.MinHeight = 350d;
			form.MinWidth = 690d;
			form.Height = 430d;
			form.Width = 860d;
			if (_mode == "BIM")
				form.Title = Localization.GetString("miBIMSolutions");
			else form.Title = Localization.GetString("miT4RExtentions");
			form.ShowDialog();
			// Returns Succeeded however the window was closed.
			return Autodesk.Revit.UI.Result.Succeeded;
		}
		/// <summary>
		/// Builds the same window as the parameterless overload.
		/// </summary>
		public Autodesk.Revit.UI.Result ShowDialog(bool RefreshDataNeeded)
		{
			System.Windows.Window form = new System.Windows.Window();
			form.Content = this;

			form.MinHeight = 350d;
			form.MinWidth = 690d;
			form.Height = 430d;
			form.Width = 860d;
			if (_mode == "BIM")
				form.Title = Localization.GetString("miBIMSolutions");
			else form.Title = Localization.GetString("miT4RExtentions");
			form.ShowDialog();
			return Autodesk.Revit.UI.Result.Succeeded;
		}
		private void UCGrid_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{

		}
	}
}
