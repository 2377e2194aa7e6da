// Stand-in for Revit's Autodesk.Revit.DB.TextAlignFlags: how a text note is aligned to its point.
using System;

namespace Autodesk.Revit.DB
{
    [Flags]
    public enum TextAlignFlags
    {
        TEF_ALIGN_TOP = 0x100,
        TEF_ALIGN_LEFT = 0x40,
        TEF_ALIGN_BOTTOM = 0x200,
        TEF_ALIGN_RIGHT = 0x80,
        TEF_ALIGN_MIDDLE = 0x800,
        TEF_ALIGN_CENTER = 0x400,
    }
}
