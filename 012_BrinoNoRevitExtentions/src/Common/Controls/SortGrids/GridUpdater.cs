using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// Renumbers the grids of a document with the saved settings whenever a grid is added or
    /// changed.
    /// </summary>
    public class GridUpdater : IUpdater
    {
        /// <summary>
        /// Fixed so the updater keeps the same identity. UnregisterUpdater rebuilds the id from
        /// this value.
        /// </summary>
        private static readonly Guid UpdaterGuid = new Guid("6b8f4f0e-93a4-4c1b-9a39-3f0f2a6e7c51");
        private readonly UpdaterId _updaterId;

        public GridUpdater(AddInId addInId)
        {
            _updaterId = new UpdaterId(addInId, UpdaterGuid);
        }

        public static void RegisterUpdater(AddInId addInId)
        {
            var updater = new GridUpdater(addInId);
            // Returns early when already registered, so the triggers are added only once.
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                return;
            UpdaterRegistry.RegisterUpdater(updater);
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), new ElementClassFilter(typeof(Grid)), Element.GetChangeTypeAny());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), new ElementClassFilter(typeof(Grid)), Element.GetChangeTypeElementAddition());
        }

        public static void UnregisterUpdater(AddInId addInId)
        {
            var updaterId = new UpdaterId(addInId, UpdaterGuid);
            if (UpdaterRegistry.IsUpdaterRegistered(updaterId))
                UpdaterRegistry.UnregisterUpdater(updaterId);
        }

        public void Execute(UpdaterData data)
        {
            Document doc = data.GetDocument();
            // The settings are loaded again on every change, so a choice saved from the dialog
            // applies to the next grid change without registering again.
            SortGridsXmlObject settings = SortGrids.LoadSettings();
            SortGrids.AutomaticSort(doc, settings.GetSelectedSettings());
        }

        public UpdaterId GetUpdaterId() => _updaterId;

        public ChangePriority GetChangePriority() => ChangePriority.GridsLevelsReferencePlanes;

        public string GetUpdaterName() => "Grid sorting";

        public string GetAdditionalInformation() => "Renumbers grids with the saved grid sorting settings.";
    }
}
