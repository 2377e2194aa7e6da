// Stand-in for Revit's Autodesk.Revit.DB.UpdaterRegistry: the session's registered updaters and the triggers they react to.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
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

        internal static IEnumerable<IUpdater> UpdatersFor(Element element) =>
            _triggers.Where(t => t.Value.Key.PassesFilter(element)).Select(t => _updaters[t.Key]).Distinct().ToList();
    }
}
