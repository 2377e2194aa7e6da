// Stand-in for Revit's Autodesk.Revit.DB.Structure.StructuralFramingUtils: whether a framing member's ends may join other framing.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.DB.Structure
{
    public static class StructuralFramingUtils
    {
        private static readonly ConditionalWeakTable<FamilyInstance, HashSet<int>> Disallowed = new ConditionalWeakTable<FamilyInstance, HashSet<int>>();

        /// <summary>
        /// This stub does not check the end number and answers true for anything it has not marked.
        /// Revit rejects an end other than 0 or 1.
        /// </summary>
        public static bool IsJoinAllowedAtEnd(FamilyInstance familyInstance, int end) =>
            !(Disallowed.TryGetValue(familyInstance, out HashSet<int> ends) && ends.Contains(end));

        public static void DisallowJoinAtEnd(FamilyInstance familyInstance, int end) => SetJoin(familyInstance, end, false);

        public static void AllowJoinAtEnd(FamilyInstance familyInstance, int end) => SetJoin(familyInstance, end, true);

        private static void SetJoin(FamilyInstance familyInstance, int end, bool allowed)
        {
            if (end != 0 && end != 1) throw new Autodesk.Revit.Exceptions.ArgumentException("The end must be 0 or 1.", nameof(end));
            familyInstance.Document?.CheckModifiable();
            HashSet<int> ends = Disallowed.GetOrCreateValue(familyInstance);
            bool was = !ends.Contains(end);
            if (allowed) ends.Remove(end); else ends.Add(end);
            familyInstance.Document?.RecordUndo(() => { if (was) ends.Remove(end); else ends.Add(end); });
        }
    }
}
