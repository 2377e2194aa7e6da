// Stand-in for Revit's Autodesk.Revit.UI.UIControlledApplication: what an add-in receives at start-up.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        public UIControlledApplication(ControlledApplication controlledApplication)
        {
            ControlledApplication = controlledApplication;
        }

        public ControlledApplication ControlledApplication { get; }

        internal const string AddInsTab = "Add-Ins";

        private readonly List<KeyValuePair<string, List<RibbonPanel>>> _tabs = new List<KeyValuePair<string, List<RibbonPanel>>>
        {
            new KeyValuePair<string, List<RibbonPanel>>(AddInsTab, new List<RibbonPanel>()),
        };

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrWhiteSpace(tabName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The tab name is empty.", nameof(tabName));
            if (FindTab(tabName) != null)
                throw new Autodesk.Revit.Exceptions.ArgumentException("A tab named '" + tabName + "' already exists.", nameof(tabName));
            // This stub puts no limit on the number of tabs, while Revit throws once the number of
            // custom tabs reaches its maximum.
            _tabs.Add(new KeyValuePair<string, List<RibbonPanel>>(tabName, new List<RibbonPanel>()));
        }

        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel(AddInsTab, panelName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            List<RibbonPanel> panels = FindTab(tabName)
                ?? throw new Autodesk.Revit.Exceptions.ArgumentException("There is no tab named '" + tabName + "'.", nameof(tabName));
            if (string.IsNullOrWhiteSpace(panelName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The panel name is empty.", nameof(panelName));
            if (panels.Any(p => p.Name == panelName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The tab '" + tabName + "' already has a panel named '" + panelName + "'.", nameof(panelName));
            var panel = new RibbonPanel(tabName, panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels() => GetRibbonPanels(AddInsTab);

        public List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            List<RibbonPanel> panels = FindTab(tabName)
                ?? throw new Autodesk.Revit.Exceptions.ArgumentException("There is no tab named '" + tabName + "'.", nameof(tabName));
            return panels.ToList();
        }

        internal IEnumerable<KeyValuePair<string, List<RibbonPanel>>> RibbonTabs => _tabs;

        private List<RibbonPanel> FindTab(string tabName) =>
            tabName == null ? null : _tabs.Where(t => t.Key == tabName).Select(t => t.Value).FirstOrDefault();
    }
}
