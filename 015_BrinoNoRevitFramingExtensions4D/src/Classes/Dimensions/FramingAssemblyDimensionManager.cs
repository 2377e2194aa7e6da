using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Manager;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Dimensions
{
    /// <summary>
    /// Dimensions the elements in the configured views, each view by the dimensioning
    /// configuration its view settings name; the dimensions of a configuration are kept on the
    /// view as one group, which replaces the group made before.
    /// </summary>
    public class FramingAssemblyDimensionManager<T> where T : View
    {
        private readonly UIDocument _uiDoc;
        private readonly List<T> _views;
        private readonly List<Element> _elements;
        private readonly SmartViewConfig _config;

        public FramingAssemblyDimensionManager(UIDocument uiDoc, List<T> views, List<Element> elements, SmartViewConfig config,
            ISmartDimensionsAvailableParameterFilters availableParameterFilters)
        {
            _uiDoc = uiDoc;
            _views = views;
            _elements = elements;
            _config = config;
        }

        /// <summary>
        /// Needs an open transaction; 3D views and views whose configuration is not in the folder
        /// get no dimensions.
        /// </summary>
        public void CreateDimensions(string configurationsPath)
        {
            var rules = SmartAssembliesCache.GetDimensioningConfigs(configurationsPath);
            var documentContainer = new DocumentContainer(_uiDoc.Application);
            foreach (var view in _views.Where(x => x.ViewType != ViewType.ThreeD))
            {
                var guid = _config.GetViewConfigItem(view)?.DimensioningTemplate?.DimensioningGUID?.GUID;
                var rule = rules.FirstOrDefault(x => x.ID.ToString() == guid);
                if (rule == null)
                {
                    continue;
                }
                rule.CutsSettings = rule.CutsSettings ?? new CutsSettings();
                var provider = new ElementMeasurerProviderByBuiltInCategoryAndRules(documentContainer, rule, view);
                var measurements = new List<Measurement>();
                foreach (var element in _elements)
                {
                    var measurer = provider.Provide(element);
                    if (measurer != null)
                    {
                        measurements.AddRange(measurer.Measure(element));
                    }
                }
                var repository = new DimensionGroupEntityRepositoryProvider(_uiDoc.Application, view).Provide();
                new DimensionPersister(rule.ID, rule.Name, repository).SaveDimensions(measurements);
            }
        }

        /// <summary>
        /// Deletes the dimensions of every group kept on the view, and the groups.
        /// </summary>
        public static void DeleteDimensions(View view, DimensionGroupEntityRepository repository)
        {
            foreach (var group in repository.GetAll())
            {
                var ids = group.DimensionIds.Select(x => new ElementId(x)).Where(x => view.Document.GetElement(x) != null).ToList();
                if (ids.Count > 0)
                {
                    view.Document.Delete(ids);
                }
                repository.Delete(group);
            }
        }
    }
}
