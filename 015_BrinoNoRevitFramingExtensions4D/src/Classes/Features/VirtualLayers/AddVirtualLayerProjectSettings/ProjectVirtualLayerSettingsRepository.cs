using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using BrinoNo.ElementUtils.PersistanceUtils;
using BrinoNo.Repository.Repositories.Interfaces;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings
{
    /// <summary>
    /// Which walls get virtual layers, for the whole project.
    /// </summary>
    public class VirtualLayerSettings
    {
        public bool AddVirtualExternalLayerToExternalWalls { get; set; }

        public bool AddBothVirtualLayersForInternalWalls { get; set; }
    }

    /// <summary>
    /// Keeps the project's virtual layer settings in the project, on a data storage element of
    /// their own.
    /// </summary>
    public class ProjectVirtualLayerSettingsRepository : ISingularRepositoryWithMaybe<VirtualLayerSettings>
    {
        private static readonly GeneralElementSchema<VirtualLayerSettings> Schema =
            new GeneralElementSchema<VirtualLayerSettings>(new Guid("C4E1A9B3-7F26-4D85-A0E2-5B18D3F94C6A"), "VirtualLayerSettings", "The project's virtual layer settings.", "Settings");

        private readonly Document _doc;

        private ProjectVirtualLayerSettingsRepository(Document doc)
        {
            _doc = doc;
        }

        public static ISingularRepositoryWithMaybe<VirtualLayerSettings> Create(Document doc)
        {
            return new ProjectVirtualLayerSettingsRepository(doc);
        }

        private DataStorage GetStorage()
        {
            return new FilteredElementCollector(_doc).OfClass(typeof(DataStorage)).Cast<DataStorage>().FirstOrDefault(Schema.HasInfo);
        }

        public Maybe<VirtualLayerSettings> Get()
        {
            var storage = GetStorage();
            return storage == null ? Maybe<VirtualLayerSettings>.None : Maybe<VirtualLayerSettings>.Some(Schema.GetInfo(storage));
        }

        /// <summary>
        /// Changes the project, so it needs an open transaction; nothing is kept for null.
        /// </summary>
        public void Save(VirtualLayerSettings value)
        {
            if (value == null) return;
            Schema.SaveInfo(GetStorage() ?? DataStorage.Create(_doc), value);
        }
    }
}
