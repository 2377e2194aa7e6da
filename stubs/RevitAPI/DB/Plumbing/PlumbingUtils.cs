// Stand-in for Revit's Autodesk.Revit.DB.Plumbing.PlumbingUtils: breaks a pipe in two.
using System.Linq;

namespace Autodesk.Revit.DB.Plumbing
{
    public static class PlumbingUtils
    {
        /// <summary>
        /// The pipe keeps its start up to the point; a new pipe of its type runs from the point to
        /// its end and takes over what was connected there. Returns the new pipe's id.
        /// </summary>
        public static ElementId BreakCurve(Document document, ElementId pipeId, XYZ ptBreak)
        {
            document.CheckModifiable();
            var pipe = document.GetElement(pipeId) as Pipe
                ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element is not a pipe.", nameof(pipeId));
            var location = (LocationCurve)pipe.Location;
            Line line = (Line)location.Curve;
            XYZ point = line.Project(ptBreak).XYZPoint;
            if (point.IsAlmostEqualTo(line.GetEndPoint(0)) || point.IsAlmostEqualTo(line.GetEndPoint(1)))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The point is not inside the pipe.", nameof(ptBreak));
            var newPipe = (Pipe)ElementTransformUtils.Copy(pipe, document, null, null);
            ((LocationCurve)newPipe.Location).Curve = Line.CreateBound(point, line.GetEndPoint(1));
            Connector oldEnd = pipe.ConnectorManager.Connectors.Cast<Connector>().First(c => c.Id == 1);
            Connector newEnd = newPipe.ConnectorManager.Connectors.Cast<Connector>().First(c => c.Id == 1);
            foreach (Connector other in oldEnd.AllRefs.Cast<Connector>().ToList())
            {
                oldEnd.DisconnectFrom(other);
                newEnd.ConnectTo(other);
            }
            location.Curve = Line.CreateBound(line.GetEndPoint(0), point);
            return newPipe.Id;
        }
    }
}
