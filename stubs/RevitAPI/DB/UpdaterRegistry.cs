// Stand-in for Revit's Autodesk.Revit.DB.UpdaterRegistry: the session's registered updaters and the triggers they react to, run as a transaction commits.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Keeps the session's updaters and their triggers in static collections, and the document's
    /// commit calls ExecuteTriggered to run triggered updaters in change-priority order, looping
    /// until a pass runs none.
    /// </summary>
    public static class UpdaterRegistry
    {
        private static readonly Dictionary<UpdaterId, IUpdater> _updaters = new Dictionary<UpdaterId, IUpdater>();
        private static readonly List<KeyValuePair<UpdaterId, KeyValuePair<ElementFilter, ChangeType>>> _triggers = new List<KeyValuePair<UpdaterId, KeyValuePair<ElementFilter, ChangeType>>>();

        public static void RegisterUpdater(IUpdater updater)
        {
            UpdaterId id = updater.GetUpdaterId();
            if (_updaters.ContainsKey(id)) throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is already registered.", nameof(updater));
            _updaters[id] = updater;
        }

        public static bool IsUpdaterRegistered(UpdaterId id) => id != null && _updaters.ContainsKey(id);

        public static void UnregisterUpdater(UpdaterId id)
        {
            if (!IsUpdaterRegistered(id)) throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is not registered.", nameof(id));
            _updaters.Remove(id);
            _triggers.RemoveAll(t => t.Key.Equals(id));
        }

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change)
        {
            if (!IsUpdaterRegistered(id)) throw new Autodesk.Revit.Exceptions.ArgumentException("The updater is not registered.", nameof(id));
            _triggers.Add(new KeyValuePair<UpdaterId, KeyValuePair<ElementFilter, ChangeType>>(id, new KeyValuePair<ElementFilter, ChangeType>(filter, change)));
        }

        /// <summary>
        /// Runs, in priority order, each updater whose triggers pass elements added or changed in
        /// the transaction since the mark, with the added ids; again while updaters change elements
        /// that trigger others. An updater's own changes do not run it again.
        /// </summary>
        internal static void ExecuteTriggered(Document document, int mark)
        {
            var seen = new Dictionary<UpdaterId, int>();
            for (bool ran = true; ran;)
            {
                ran = false;
                foreach (KeyValuePair<UpdaterId, IUpdater> updater in _updaters.OrderBy(u => u.Value.GetChangePriority()).ToList())
                {
                    int from = seen.TryGetValue(updater.Key, out int last) ? last : mark;
                    seen[updater.Key] = document.UndoMark;
                    List<Element> added = Triggered(updater.Key, document.ChangedSince(from, true, updater.Key), "ElementAddition");
                    // Only the element-addition and any-change trigger kinds are ever checked, so
                    // a trigger on geometry or parameter changes never runs its updater in this
                    // stub, unlike Revit, which runs it when such a change commits.
                    if (added.Count == 0 && Triggered(updater.Key, document.ChangedSince(from, false, updater.Key), "Any").Count == 0) continue;
                    document.RunningUpdater = updater.Key;
                    try { updater.Value.Execute(new UpdaterData(document, added.Select(e => e.Id))); }
                    finally { document.RunningUpdater = null; }
                    ran = true;
                }
            }
        }

        private static List<Element> Triggered(UpdaterId id, List<Element> elements, string kind) =>
            elements.Where(e => _triggers.Any(t => t.Key.Equals(id) && t.Value.Value.Kind == kind && t.Value.Key.PassesFilter(e))).ToList();
    }
}
