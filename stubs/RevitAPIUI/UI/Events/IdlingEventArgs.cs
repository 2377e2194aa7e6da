// Stand-in for Revit's Autodesk.Revit.UI.Events.IdlingEventArgs: raised when Revit is idle, e.g. after a command has finished.
using System;

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
        internal IdlingEventArgs() { }
    }
}
