using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The view template a configured view gets, by element id (-1 for none), chosen from the
    /// document's templates for that kind of view.
    /// </summary>
    public class ViewTemplateConfigItem : INotifyPropertyChanged
    {
        private int _viewTemplateId = -1;

        public event PropertyChangedEventHandler PropertyChanged;

        public int ViewTemplateId
        {
            get => _viewTemplateId;
            set
            {
                _viewTemplateId = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ViewTemplateId)));
            }
        }

        [XmlIgnore]
        public int ViewTemplateID => ViewTemplateId;

        [XmlIgnore]
        public Document _doc;

        [XmlIgnore]
        public List<ElementAndIdAndName> AllViewTemplates { get; set; } = new List<ElementAndIdAndName>();

        /// <summary>
        /// Offers the templates of the list that fit views of the type: 3D templates for 3D views,
        /// plan templates for plans, section templates for the others.
        /// </summary>
        public void SetAllViewTemplates(Document doc, List<ElementAndIdAndName> allTemplates, RevitAssemblyViewType viewType)
        {
            _doc = doc;
            var fitting = AssemblyViewConfigItem.GetRevitViewType(viewType);
            AllViewTemplates = (allTemplates ?? new List<ElementAndIdAndName>())
                .Where(x => (x.Element as View)?.ViewType == fitting).ToList();
        }

        /// <summary>
        /// The chosen template when it is a template of the document; else null.
        /// </summary>
        public View GetTemplate(Document doc)
        {
            var template = ViewTemplateId < 0 ? null : doc.GetElement(new ElementId(ViewTemplateId)) as View;
            return template != null && template.IsTemplate ? template : null;
        }
    }
}
