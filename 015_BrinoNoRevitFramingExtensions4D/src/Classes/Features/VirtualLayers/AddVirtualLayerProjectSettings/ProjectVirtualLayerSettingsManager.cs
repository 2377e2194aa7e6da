/*
 * Keeps the document-scoped virtual layer settings in step with the tool settings and pushes the
 * result into static flags on HostObjectProfileUtilities. The constructor creates the repository
 * once per document. Migration copies stored project values into the tool settings, or seeds
 * storage from the tool settings when nothing is stored. Later tool changes overwrite what is
 * stored.
 */
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using BrinoNo.Repository.Repositories.Interfaces;
using BrinoNo.CollectionExtensions;
using BrinoNo.CompoundStructureExtensions.Utilities;


namespace BrinoNo.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings
{
    public class ProjectVirtualLayerSettingsManager
    {
        /// <summary>
        /// Document-scoped store whose Get returns a Maybe that can be empty.
        /// </summary>
        private readonly ISingularRepositoryWithMaybe<VirtualLayerSettings> _projectSettings;

        public ProjectVirtualLayerSettingsManager(Document doc)
        {
            _projectSettings = ProjectVirtualLayerSettingsRepository.Create(doc);
        }
        
        /// <summary>
        /// Stored project values take precedence here, and the tool settings are the source only
        /// when the repository holds nothing.
        /// </summary>
        internal void MigrateSettingsFromDepricatedToolSettings(ToolSettings toolSettings)
        {
            Maybe<VirtualLayerSettings> projectSettings = _projectSettings.Get();
            if (projectSettings.HasValue)
            {
                toolSettings.AddVirtualExternalLayerToFrameHostLink = projectSettings.Value.AddVirtualExternalLayerToExternalWalls;
                toolSettings.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink = projectSettings.Value.AddBothVirtualLayersForInternalWalls;
            }
            else
            {
                var settings = new VirtualLayerSettings()
                {
                    AddVirtualExternalLayerToExternalWalls = toolSettings.AddVirtualExternalLayerToFrameHostLink,
                    AddBothVirtualLayersForInternalWalls = toolSettings.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink
                };
               _projectSettings.Save(settings);
                // Wrapping the newly saved settings lets the code below read them the same way in
                // both branches.
                projectSettings = Maybe<VirtualLayerSettings>.Some(settings);
            }

            // These static flags are process-wide, and a null value leaves both of them false.
            HostObjectProfileUtilities.AddVirtualExternalLayerToExternalWalls = projectSettings.Value?.AddVirtualExternalLayerToExternalWalls?? false;
            HostObjectProfileUtilities.AddBothVirtualLayersForInternalWalls = projectSettings.Value?.AddBothVirtualLayersForInternalWalls?? false;
        }

        /// <summary>
        /// This runs in the opposite direction to migration: the tool settings always overwrite
        /// what is stored, and a new record is created when none exists.
        /// </summary>
        internal void ToolSettingsChangedSyncWithProjectSettings(ToolSettings toolSettings)
        {
            var projectSettings = _projectSettings.Get();
            if (projectSettings.HasValue)
            {
                projectSettings.Value.AddVirtualExternalLayerToExternalWalls = toolSettings.AddVirtualExternalLayerToFrameHostLink;
                projectSettings.Value.AddBothVirtualLayersForInternalWalls = toolSettings.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink;
                _projectSettings.Save(projectSettings.Value);
            }
            else
            {
                _projectSettings.Save(new VirtualLayerSettings()
                {
                    AddVirtualExternalLayerToExternalWalls = toolSettings.AddVirtualExternalLayerToFrameHostLink,
                    AddBothVirtualLayersForInternalWalls = toolSettings.AddVirtualExternalLayersFroInteriorWallsToFrameHostLink
                });
            }
        }
        
        public VirtualLayerSettings Get(ToolSettings toolSettings)
        {
            return _projectSettings?.Get()?.Value;
        }
        
        public void Save()
        {
            // Reads the stored settings and saves that same object back.
            _projectSettings?.Save(_projectSettings?.Get()?.Value);
        }
    }
}
