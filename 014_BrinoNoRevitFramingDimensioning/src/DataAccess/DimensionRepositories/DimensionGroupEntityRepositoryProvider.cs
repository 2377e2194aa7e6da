/*
 * Builds the repository that keeps dimension groups on the given view, under the schema made by a
 * factory named for dimension storage.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using BrinoNo.Common.ValueProviders.Implementations;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.Revit.FramingDimensioning.Common.Factories;

namespace BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>
    /// The repository of the dimension groups of a view.
    /// </summary>
    public class DimensionGroupEntityRepositoryProvider : IProvider<DimensionGroupEntityRepository>
    {
        private readonly View _view;

        public DimensionGroupEntityRepositoryProvider(UIApplication uiApp, View view)
        {
            _view = view;
        }

        public DimensionGroupEntityRepository Provide()
        {
            // Each call builds a new repository. Groups are keyed by their ID, so two groups that
            // share an ID replace each other.
            return new DimensionGroupEntityRepository(new QuickProvider<Element>(_view),
                new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), x => x.ID);
        }
    }
}
