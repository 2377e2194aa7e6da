/*
 * Shows the add-on catalogue as a drop-down of categories above a scrolling panel of add-on cards.
 * FillT4R groups the fixed Catalogue array into categories, either by BIM solution or by paid
 * versus free, and stores the groups in _tools. It then refills the combo box and selects the
 * first entry. Each selection change calls ShowCategory, which rebuilds the panel from _tools with
 * one card from NewItemPanel per add-on. The logos come from a resource manager over the assembly
 * that defines the T4R constants.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using T4R = BrinoNo.T4RAdds.GlobalConstants;

namespace BrinoNo.Revit.SmartSheets.UserControls
{
    /// <summary>
    /// The catalogue of the add-ons: a category list above the add-ons of the chosen category,
    /// each with its logo, name and description. "BIM" lists them by BIM solution, any other mode
    /// as paid and free add-ons.
    /// </summary>
    public class UserControlT4R : UserControl
    {
        /// <summary>
        /// Public so that code outside the control can reach the combo box and the card panel.
        /// </summary>
        public ComboBox comboBoxCategories;
        public FlowLayoutPanel flowLayoutPanelForToolsAdds;
        /// <summary>
        /// Maps each category key to its add-ons. It is empty until FillT4R runs, so a selection
        /// made before then shows no cards.
        /// </summary>
        private Dictionary<string, List<EvbeVikItem>> _tools = new Dictionary<string, List<EvbeVikItem>>();

        /// <summary>
        /// Looks logos up by resource name in the assembly of T4R. EvbeVikItem.GetLogo casts the
        /// result to Image.
        /// </summary>
        internal static readonly ResourceManager AddOnResources = new ResourceManager("BrinoNo.T4RAdds.Properties.Resources", typeof(T4R).Assembly);

        /// <summary>
        /// Holds 38 entries. A null logo gives a card with an empty picture box. Within each group,
        /// GroupBy keeps the entries in the order they appear here.
        /// </summary>
        internal static readonly EvbeVikItem[] Catalogue =
        {
            new EvbeVikItem("BimTreeManager", "BIM_Tree_logo_170x41", T4R.BimTreeManager, false),
            new EvbeVikItem("BuildingCostEstimation", null, T4R.SustainableDesign, false),
            new EvbeVikItem("BuildingEnergy", "Building_Energy_logo_170x41", T4R.SustainableDesign, false),
            new EvbeVikItem("BuildingEnergyPerformance", null, T4R.SustainableDesign, false),
            new EvbeVikItem("BuildingInformationDetailing", null, T4R.SmartDetails, false),
            new EvbeVikItem("CutOpening", "Cut_Opening_logo_170x41", T4R.CutOpeningPro, false),
            new EvbeVikItem("CutOpeningLT", "Cut_Opening_Free_logo_170x40", T4R.CutOpeningPro, true),
            new EvbeVikItem("CutOpeningPro", "Cut_Opening_logo_170x41", T4R.CutOpeningPro, false),
            new EvbeVikItem("DynamicLegend", "Dynamic_Legend_logo_170x40", T4R.FastDocumentation, false),
            new EvbeVikItem("Excel2Revit", "Excel2R_logo_170x40", T4R.FastDocumentation, false),
            new EvbeVikItem("QuickDimension", "Quick_Dimensions_logo_170x40", T4R.FastDocumentation, false),
            new EvbeVikItem("QuickTable", null, T4R.FastDocumentation, false),
            new EvbeVikItem("SmartSheets", "Smart_Sheets_logo_170x40", T4R.FastDocumentation, false),
            new EvbeVikItem("SortMark", "Sort_Mark_logo_170x40", T4R.FastDocumentation, false),
            new EvbeVikItem("InsertElements", "Insert_Elements_logo_170x40", T4R.InsertElements, false),
            new EvbeVikItem("SmartAssemblies", "Smart_Assemblies_logo_170x40", T4R.SmartAssemblies, false),
            new EvbeVikItem("SmartDetails", "smartdetails17x41", T4R.SmartDetails, false),
            new EvbeVikItem("SmartBrowser", "Smart_Browser_Manage_logo_170x41", T4R.SmartBrowserPro, false),
            new EvbeVikItem("SmartBrowserFree", "Smart_Browser_Free_logo_170x40", T4R.SmartBrowserPro, true),
            new EvbeVikItem("SmartBrowserPro", "Smart_Browser_Manage_logo_170x41", T4R.SmartBrowserPro, false),
            new EvbeVikItem("SmartWalls", "Smart_Walls_logo_170x40", T4R.SmartModelling, false),
            new EvbeVikItem("SmartFloors", "Smart_Floors_logo_170x40", T4R.SmartModelling, false),
            new EvbeVikItem("SortCope", "Sort_and_Cope_logo_170x40", T4R.SmartModelling, false),
            new EvbeVikItem("UValue", "U_Value_logo_170x40", T4R.SustainableDesign, false),
            new EvbeVikItem("MetalFramingPRO", "Metal_Wall_170x40", T4R.MetalFramingPRO, false),
            new EvbeVikItem("WallM", "Metal_Wall_170x40", T4R.MetalFramingPRO, false),
            new EvbeVikItem("FloorM", "Metal_Floor_logo_170x41", T4R.MetalFramingPRO, false),
            new EvbeVikItem("RafterM", "Metal_Rafter_logo_170x40", T4R.MetalFramingPRO, false),
            new EvbeVikItem("TrussM", "Metal_Truss_170x41", T4R.MetalFramingPRO, false),
            new EvbeVikItem("Wall", "Wood_Wall_logo_170x41", T4R.WoodFraming, false),
            new EvbeVikItem("Floor", "Wood_Floor_logo_170x41", T4R.WoodFraming, false),
            new EvbeVikItem("Rafter", "Wood_Rafter_logo_170x41", T4R.WoodFraming, false),
            new EvbeVikItem("Truss", "Wood_Truss_RT_logo_170x41", T4R.WoodFraming, false),
            new EvbeVikItem("RHeating", "R_Heating_logo_170x41", T4R.MEPEngineeringPro, false),
            new EvbeVikItem("RASManager", "RAS_Manager_logo_170x40", T4R.MEPEngineeringPro, false),
            new EvbeVikItem("SmartDiffuser", "Smart_Diffusers_logo_170x41", T4R.MEPEngineeringPro, false),
            new EvbeVikItem("SmartHangers", "Smart_Hangers_logo_170x41", T4R.MEPEngineeringPro, false),
            new EvbeVikItem("SmartSprinklers", "Smart_Sprinklers_logo_170x41", T4R.MEPEngineeringPro, false),
        };

        public UserControlT4R()
        {
            comboBoxCategories = new ComboBox { Name = "comboBoxCategories", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            flowLayoutPanelForToolsAdds = new FlowLayoutPanel { Name = "flowLayoutPanelForToolsAdds", Dock = DockStyle.Fill, AutoScroll = true };
            // The Fill panel is added before the Top-docked combo box. WinForms docks the
            // later-added control first, so the combo box takes the top strip and the panel fills
            // what remains.
            Controls.Add(flowLayoutPanelForToolsAdds);
            Controls.Add(comboBoxCategories);
            // Fires whenever the selection changes, including when FillT4R sets SelectedIndex to
            // 0. That is how the cards get drawn after each fill.
            comboBoxCategories.SelectedIndexChanged += (s, e) => ShowCategory(comboBoxCategories.SelectedItem as string);
        }

        /// <summary>
        /// Lists the categories of the mode and shows the add-ons of all of them.
        /// </summary>
        public void FillT4R(string mode)
        {
            // With mode "BIM", the key is the item's Solution, so the three cut opening entries
            // share the T4R.CutOpeningPro key. Under any other mode, the two entries with Free set
            // to true (CutOpeningLT and SmartBrowserFree) go under T4R.T4RFreeAddons and the other
            // 36 under T4R.T4RAddons.
            _tools = Catalogue.GroupBy(item => mode == "BIM" ? item.Solution : item.Free ? T4R.T4RFreeAddons : T4R.T4RAddons)
                .ToDictionary(group => group.Key, group => group.ToList());
            comboBoxCategories.Items.Clear();
            // The all-categories entry is always at index 0, and selecting it shows every add-on.
            comboBoxCategories.Items.Add(T4R.AllCategories);
            comboBoxCategories.Items.AddRange(_tools.Keys.ToArray<object>());
            // Items.Clear leaves the combo box with no selection, so this assignment changes the
            // index and raises ShowCategory.
            comboBoxCategories.SelectedIndex = 0;
        }

        private void ShowCategory(string category)
        {
            // Layout is suspended while the cards are added, so the panel lays out once at
            // ResumeLayout rather than once per card.
            flowLayoutPanelForToolsAdds.SuspendLayout();
            flowLayoutPanelForToolsAdds.Controls.Clear();
            // A null, all-categories or unknown key shows every group's items together. Any other
            // key shows only that group.
            IEnumerable<EvbeVikItem> items = category == null || category == T4R.AllCategories || !_tools.ContainsKey(category)
                ? _tools.Values.SelectMany(list => list)
                : _tools[category];
            foreach (EvbeVikItem item in items)
                flowLayoutPanelForToolsAdds.Controls.Add(NewItemPanel(item));
            flowLayoutPanelForToolsAdds.ResumeLayout();
        }

        private static Control NewItemPanel(EvbeVikItem item)
        {
            // Builds a 2-by-2 card 380 by 90 pixels: the logo top left, the bold name top right,
            // and the description spanning the second row. The card's Name is the product key.
            var panel = new TableLayoutPanel { Name = item.Product, ColumnCount = 2, RowCount = 2, Size = new Size(380, 90), Margin = new Padding(6) };
            panel.Controls.Add(new PictureBox { Image = item.GetLogo(), SizeMode = PictureBoxSizeMode.Zoom, Size = new Size(170, 41) }, 0, 0);
            panel.Controls.Add(new Label { Name = "labelName", Text = item.Name, AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) }, 1, 0);
            // A maximum width of 370 with height 0 makes the auto-sized label wrap at 370 pixels
            // and grow in height as needed.
            var description = new Label { Name = "labelDescription", Text = item.Description, AutoSize = true, MaximumSize = new Size(370, 0) };
            panel.Controls.Add(description, 0, 1);
            panel.SetColumnSpan(description, 2);
            return panel;
        }
    }
}
