using System.Collections.Generic;
using System.Text.RegularExpressions;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses;
using BrinoNo.Revit.FramingExtensions4D.Frame;

namespace BrinoNo.Revit.FramingExtensions4D.FramingJoins
{
    /// <summary>
    /// Reads the layout a fixed end type names. Upright (Y) group letters: S on the side, D a
    /// distance (the side stud offset) between its studs, O built from the turned members' type,
    /// E external, C centred. Turned (X) group letters give its side: L left, R right, C centre,
    /// S sided, A automatic, EA external automatic.
    /// </summary>
    public static class FrameEndTypeUtils
    {
        private static readonly Regex Group = new Regex("(\\d+)([XY])([A-Z]*?)(?=\\d|Metal|$)");

        private class EndGroup
        {
            public int Count;
            public bool IsX;
            public string Letters;
        }

        private static List<EndGroup> GetGroups(FrameEndType type)
        {
            var groups = new List<EndGroup>();
            foreach (Match match in Group.Matches(type.ToString()))
            {
                groups.Add(new EndGroup { Count = int.Parse(match.Groups[1].Value), IsX = match.Groups[2].Value == "X", Letters = match.Groups[3].Value });
            }
            return groups;
        }

        private static EndGroup GetFirstY(FrameEndType type)
        {
            var groups = GetGroups(type);
            return groups.Count > 0 && !groups[0].IsX ? groups[0] : null;
        }

        public static bool IsCustomJoin(FrameEndType type)
        {
            return type == FrameEndType._CustomJoin;
        }

        /// <summary>
        /// The count of the first upright group when it stands on the side; 0 otherwise.
        /// </summary>
        public static int GetCountInYDirectionFirstSided(FrameEndType type, out FrameSide side)
        {
            var first = GetFirstY(type);
            if (first != null && first.Letters.StartsWith("S"))
            {
                side = FrameSide.Sided;
                return first.Count;
            }
            side = FrameSide.Undefined;
            return 0;
        }

        /// <summary>
        /// A sided group with a distance but a single stud: the first member of the pair is not
        /// placed, the stud stands at the offset.
        /// </summary>
        public static bool IsFirstVirtualBeam(FrameEndType type)
        {
            var first = GetFirstY(type);
            return first != null && first.Letters.StartsWith("SD") && first.Count < 2;
        }

        public static bool IsSideToSideStudOffset(FrameEndType type)
        {
            return GetFirstY(type)?.Letters.Contains("D") == true;
        }

        public static bool IsSecondYOtherType(FrameEndType type)
        {
            return GetFirstY(type)?.Letters.Contains("O") == true;
        }

        /// <summary>
        /// The count of the first group when it is upright.
        /// </summary>
        public static int GetCountInYDirectionFirst(FrameEndType type)
        {
            return GetFirstY(type)?.Count ?? 0;
        }

        /// <summary>
        /// The count of the external upright group after the first one; centred when marked C.
        /// </summary>
        public static int GetCountInYDirectionFirstExternal(FrameEndType type, out FrameSide side)
        {
            var groups = GetGroups(type);
            for (int i = 1; i < groups.Count; i++)
            {
                if (!groups[i].IsX && groups[i].Letters.StartsWith("E"))
                {
                    side = groups[i].Letters.Contains("C") ? FrameSide.Center : FrameSide.Right;
                    return groups[i].Count;
                }
            }
            side = FrameSide.Undefined;
            return 0;
        }

        public static int GetCountAndSindeInXDirection(FrameEndType type, out FrameSide side)
        {
            side = FrameSide.Undefined;
            foreach (var group in GetGroups(type))
            {
                if (group.IsX)
                {
                    side = GetSide(group.Letters);
                    return group.Count;
                }
            }
            return 0;
        }

        /// <summary>
        /// The count of the upright group after the turned one.
        /// </summary>
        public static int GetCountInYDirectionLast(FrameEndType type)
        {
            var groups = GetGroups(type);
            int x = groups.FindIndex(g => g.IsX);
            return x >= 0 && x + 1 < groups.Count && !groups[x + 1].IsX ? groups[x + 1].Count : 0;
        }

        /// <summary>
        /// The members the end segment holds: the custom layout's count, else the groups' counts.
        /// </summary>
        public static int GetTotalBeamCount(EndFrameSegment segment)
        {
            if (IsCustomJoin(segment.EndType) && segment.ConnectionConfig?.CustomConnection != null)
            {
                return segment.ConnectionConfig.CustomConnection.Definition.GetTotalBeamCount();
            }
            int count = 0;
            GetGroups(segment.EndType).ForEach(g => count += g.Count);
            return count;
        }

        private static FrameSide GetSide(string letters)
        {
            switch (letters)
            {
                case "L": return FrameSide.Left;
                case "R": return FrameSide.Right;
                case "C": return FrameSide.Center;
                case "S": return FrameSide.Sided;
                case "A": return FrameSide.Automatic;
                case "EA": return FrameSide.ExternalAutomatic;
                default: return FrameSide.Undefined;
            }
        }
    }
}
