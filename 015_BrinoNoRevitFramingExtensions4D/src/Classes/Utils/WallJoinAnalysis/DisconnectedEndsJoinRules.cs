/*
 * Decides whether a disconnected T or L join may be made by reading the boolean parameter "Ignore
 * Disallowed Joint Connection" from a wall instance or its type. Both single-wall checks read the
 * same parameter and return its negation.
 */
#region Namespaces
using BrinoNo.ElementUtils;

using Autodesk.Revit.DB;
#endregion

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils.WallJoinAnalysis
{
    public static class DisconnectedEndsJoinRules
    {
        public static bool IsDisconnectedTJoinAllowed(Wall tJoiner)
        {
            bool isJoinDisallowed = tJoiner.GetParameterValueAsBooleanNotNullableInstanceOrType("Ignore Disallowed Joint Connection");
            return !isJoinDisallowed;
        }

        public static bool IsDisconnectedLJoinAllowed(Wall tJoiner)
        {
            bool isJoinDisallowed = tJoiner.GetParameterValueAsBooleanNotNullableInstanceOrType("Ignore Disallowed Joint Connection");
            return !isJoinDisallowed;
        }

        public static bool IsDisconnectedLJoinAllowed(Wall wall0, Wall wall1)
        {
            // Both walls must allow the join; because of short-circuiting, wall1 is not read when
            // wall0 refuses.
            return IsDisconnectedLJoinAllowed(wall0) && IsDisconnectedLJoinAllowed(wall1);
        }
    }
}
