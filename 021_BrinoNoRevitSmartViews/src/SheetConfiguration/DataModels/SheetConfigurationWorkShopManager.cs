using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BrinoNo.Repository.Configuration;

namespace BrinoNo.Revit.SmartViews.SheetConfiguration.DataModels
{
    /// <summary>
    /// A named sheet configuration: the views to place and how the sheets are laid out.
    /// </summary>
    public class SheetConfigurationWorkShopManager : BaseXmlConfigurationDataModel, IXmlConfiguration, IXmlConfigurationWithPersistance<SheetConfigurationWorkShopManager>
    {
        public SelectedViews SelectedViews { get; set; }

        public LayoutRules LayoutRules { get; set; }

        /// <summary>
        /// The view types the views can be filtered by.
        /// </summary>
        [XmlIgnore]
        public List<string> AvailableFilterParameters { get; private set; } = new List<string>();

        /// <summary>
        /// The orders the views can be placed in.
        /// </summary>
        [XmlIgnore]
        public List<string> AvailableOrders { get; private set; } = new List<string>();

        public void SetFilterByParameters(Document doc)
        {
            AvailableFilterParameters = new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(x => !x.IsTemplate && !(x is ViewSheet)).Select(SelectedViews.GetViewTypeName).Distinct().OrderBy(x => x).ToList();
        }

        public void SetOrderByData(Document doc)
        {
            AvailableOrders = new List<string> { SelectedViews.SortByName, SelectedViews.SortByViewType };
        }
    }
}
