// Stand-in for Revit's Autodesk.Revit.DB.TextAlignFlags: how a text note is aligned to its point.
using System;

namespace Autodesk.Revit.DB
{
    [Flags]
    public enum TextAlignFlags
    {
        TEF_ALIGN_CENTER = 0x400,
    }
}
