// Stand-in for Revit's Autodesk.Revit.DB.BuiltInFailures: the ids of Revit's own failures, by group.
using System;

namespace Autodesk.Revit.DB
{
    public static class BuiltInFailures
    {
        public static class RoomFailures
        {
            public static FailureDefinitionId RoomTagNotInRoomToRoom { get; } = new FailureDefinitionId(new Guid("4f0bba25-e17f-480a-a763-d97d184be18a"));
        }
    }
}
