using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FrameAssemblyUtils
    {
        /// <summary>
        /// The members that host a frame: the walls, floors and roofs among them.
        /// </summary>
        public static List<HostObject> GetFrameHostFromMembers(List<Element> members)
        {
            return members.OfType<HostObject>().ToList();
        }
    }
}
