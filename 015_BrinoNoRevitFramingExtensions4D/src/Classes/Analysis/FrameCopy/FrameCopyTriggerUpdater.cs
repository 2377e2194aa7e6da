/*
 * Registers an updater that Revit runs when a host object is added to a document. For each added
 * host it reads the frames kept on it and removes every frame that has a beam whose stud info
 * names another frame host. It saves the list back only when something was removed. Registration
 * happens once per add-in id, and the GUID must stay fixed so Revit matches this updater to the
 * registered one.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Analysis.FrameCopy
{
    /// <summary>
    /// A copied frame host carries the frames of the host it was copied from, whose members are
    /// the original's. When a host is added, such frames are dropped from it, so it is not taken
    /// for framed.
    /// </summary>
    public class FrameCopyTriggerUpdater : IUpdater
    {
        /// <summary>
        /// Fixed id; changing it makes Revit treat this as a different updater.
        /// </summary>
        private static readonly Guid UpdaterGuid = new Guid("9E4B2D71-58C3-4A0F-B6E1-2F7D8C3A5B94");
        private readonly UpdaterId _updaterId;

        public FrameCopyTriggerUpdater(AddInId addInId)
        {
            _updaterId = new UpdaterId(addInId, UpdaterGuid);
        }

        public static void RegisterUpdater(AddInId addInId)
        {
            var updater = new FrameCopyTriggerUpdater(addInId);
            // Registering again is skipped, so the trigger is added only on the first
            // registration.
            if (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()))
                return;
            UpdaterRegistry.RegisterUpdater(updater);
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), new ElementClassFilter(typeof(HostObject)), Element.GetChangeTypeElementAddition());
        }

        public void Execute(UpdaterData data)
        {
            Document doc = data.GetDocument();
            foreach (ElementId id in data.GetAddedElementIds())
            {
                Element host = doc.GetElement(id);
                var frames = FramePersistance.GetFrames(host);
                // A beam without stud info also counts as foreign: the null-conditional gives
                // null, which never equals the host's UniqueId.
                int copied = frames.RemoveAll(f => f.GetAllFrameBeams(doc, true, true)
                    .Any(b => StudInfo.GetStudInfoFromElement(b)?.FrameHostUID != host.UniqueId));
                if (copied > 0)
                {
                    FramePersistance.Save(host, frames);
                }
            }
        }

        public UpdaterId GetUpdaterId() => _updaterId;

        public ChangePriority GetChangePriority() => ChangePriority.FloorsRoofsStructuralWalls;

        public string GetUpdaterName() => "Frame copies";

        public string GetAdditionalInformation() => "Drops from a copied frame host the frames of the host it was copied from.";
    }
}
