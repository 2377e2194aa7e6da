using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using ElementCategoryFilter = BrinoNo.ElementUtils.SelectionFilter.ElementCategoryFilter;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Application;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers.Providers;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Service;
using BrinoNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using BrinoNo.Revit.FramingDimensioning.Plugin.Providers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// Dimensions elements in the active view by a dimensioning configuration. The dimensions of a
    /// configuration are kept on the view as one group, from which they are drawn again, moved to
    /// another configuration or deleted; dimensions of no group are not touched.
    /// </summary>
    public class SmartDimensionsManager
    {
        private readonly DocumentContainer _documentContainer;
        private readonly string _configurationsPath;
        private readonly UIDocument _uiDoc;
        private readonly View _view;
        private readonly DimensionGroupEntityRepository _repository;

        public SmartDimensionsManager(DocumentContainer documentContainer, string configurationsPath)
        {
            _documentContainer = documentContainer;
            _configurationsPath = configurationsPath;
            _uiDoc = documentContainer.UiDoc;
            _view = _uiDoc.ActiveView;
            _repository = new DimensionGroupEntityRepositoryProvider(documentContainer.UiApp, _view).Provide();
        }

        public List<Element> ElementsInView()
        {
            return new FilteredElementCollector(_uiDoc.Document, _view.Id).WhereElementIsNotElementType().Where(IsMeasured).ToList();
        }

        /// <summary>
        /// The selected elements; with none selected, the ones picked until Esc.
        /// </summary>
        public List<Element> SelectedElements()
        {
            return SelectedOrPicked(new ElementCategoryFilter(new BuiltInCategory[0], true, IsMeasured));
        }

        public Element PickElement()
        {
            return new ElementPicker(_uiDoc, new ElementCategoryFilter(new BuiltInCategory[0], true, IsMeasured)).PickElement();
        }

        /// <summary>
        /// Adds the elements to the group of the configuration chosen last and draws its
        /// dimensions again.
        /// </summary>
        public Result DimensionElements(List<Element> elements, string transactionName)
        {
            if (elements.Count == 0)
            {
                return Result.Cancelled;
            }
            var rule = CurrentConfiguration(Configurations());
            return Run(transactionName, () => Dimension(rule, elements, null));
        }

        /// <summary>
        /// Draws the groups of the view, or of the selected dimensions, again from the elements
        /// they measure: each by its own configuration, or all by the configuration chosen last.
        /// </summary>
        public Result Redraw(bool selectedOnly, bool byCurrentConfiguration, string transactionName)
        {
            var groups = selectedOnly ? GroupsOf(SelectedDimensionIds()) : _repository.GetAll();
            if (groups.Count == 0)
            {
                return Result.Cancelled;
            }
            var rules = Configurations();
            var current = CurrentConfiguration(rules);
            return Run(transactionName, () => groups.ForEach(group =>
                Dimension(byCurrentConfiguration ? current : rules.FirstOrDefault(x => x.ID == group.ID) ?? current, new List<Element>(), group)));
        }

        /// <summary>
        /// Deletes the dimensions of the groups of the view, or the selected ones of them; a group
        /// left with none is deleted too.
        /// </summary>
        public Result Delete(bool selectedOnly, string transactionName)
        {
            var ids = selectedOnly ? SelectedDimensionIds() : _repository.GetAll().SelectMany(x => x.DimensionIds).ToList();
            var groups = selectedOnly ? GroupsOf(ids) : _repository.GetAll();
            if (groups.Count == 0)
            {
                return Result.Cancelled;
            }
            return Run(transactionName, () =>
            {
                DeleteExisting(ids);
                foreach (var group in groups)
                {
                    group.DimensionIds = group.DimensionIds.Except(ids).ToList();
                    if (group.DimensionIds.Count == 0)
                        _repository.Delete(group);
                    else
                        _repository.Save(group);
                }
            });
        }

        private void Dimension(ElementMeasureRule rule, List<Element> elements, DimensionGroupEntity replaced)
        {
            var all = ElementsOf(_repository.Get(rule.ID)).Concat(ElementsOf(replaced)).Concat(elements)
                .GroupBy(x => x.Id).Select(x => x.First()).ToList();
            if (replaced != null && replaced.ID != rule.ID)
            {
                DeleteExisting(replaced.DimensionIds);
                _repository.Delete(replaced);
            }
            rule.CutsSettings = rule.CutsSettings ?? new CutsSettings();
            var provider = new ElementMeasurerProviderByBuiltInCategoryAndRules(_documentContainer, rule, _view);
            var measurements = all.Select(x => new { Element = x, Measurer = provider.Provide(x) }).Where(x => x.Measurer != null)
                .SelectMany(x => x.Measurer.Measure(x.Element));
            new DimensionPersister(rule.ID, rule.Name, _repository).SaveDimensions(measurements);
        }

        /// <summary>
        /// The elements the group's dimensions measure.
        /// </summary>
        private List<Element> ElementsOf(DimensionGroupEntity group)
        {
            var doc = _uiDoc.Document;
            return (group?.DimensionIds ?? new List<int>()).Select(x => doc.GetElement(new ElementId(x))).OfType<Dimension>()
                .SelectMany(x => x.References.Cast<Reference>()).Select(x => doc.GetElement(x.ElementId)).Where(x => x != null).ToList();
        }

        private List<DimensionGroupEntity> GroupsOf(List<int> dimensionIds)
        {
            return _repository.GetAll().Where(x => x.DimensionIds.Intersect(dimensionIds).Any()).ToList();
        }

        /// <summary>
        /// The selected dimensions of the groups; with none selected, the ones picked until Esc.
        /// </summary>
        private List<int> SelectedDimensionIds()
        {
            var held = new HashSet<int>(_repository.GetAll().SelectMany(x => x.DimensionIds));
            return SelectedOrPicked(new ElementCategoryFilter(new[] { BuiltInCategory.OST_Dimensions }, false, x => held.Contains(x.Id.IntegerValue)))
                .Select(x => x.Id.IntegerValue).ToList();
        }

        private List<Element> SelectedOrPicked(ISelectionFilter filter)
        {
            var selected = SelectionUtils.GetElementsFromSelection(_uiDoc, filter);
            return selected.Count > 0 ? selected : new ElementPicker(_uiDoc, filter).SelectByOne();
        }

        private void DeleteExisting(IEnumerable<int> ids)
        {
            var existing = ids.Select(x => new ElementId(x)).Where(x => _uiDoc.Document.GetElement(x) != null).ToList();
            if (existing.Count > 0)
            {
                _uiDoc.Document.Delete(existing);
            }
        }

        private List<ElementMeasureRule> Configurations()
        {
            return new ItemsProvider(_documentContainer.UiApp, _configurationsPath, _configurationsPath, true).Provide().Get();
        }

        /// <summary>
        /// The configuration the configuration window saved as used last, else the first one;
        /// without any, the default configuration.
        /// </summary>
        private ElementMeasureRule CurrentConfiguration(List<ElementMeasureRule> rules)
        {
            var lastUsed = new ConfigurationFileRepository<AppSettings>(_configurationsPath).Get().FirstOrDefault()?.LastUsedConfigurationName;
            return rules.FirstOrDefault(x => x.Name == lastUsed) ?? rules.FirstOrDefault()
                ?? new ElementMeasureRule { ID = Guid.Empty, Name = Ac.Mui.Localization.GetString("DefaultConfiguration", "Default") };
        }

        private static bool IsMeasured(Element element)
        {
            return element.Category?.CategoryType == CategoryType.Model && !(element is ElementType);
        }

        private Result Run(string transactionName, Action change)
        {
            using (var transaction = new Transaction(_uiDoc.Document, transactionName))
            {
                transaction.Start();
                change();
                transaction.Commit();
            }
            return Result.Succeeded;
        }
    }
}
