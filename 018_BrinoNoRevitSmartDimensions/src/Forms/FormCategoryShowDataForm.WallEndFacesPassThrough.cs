/*
 * Adds to the form a pass-through that hands one wall, its joined and master walls, and a line
 * with its end points to GetWallEndsOrConnectingWallsOuterFaces.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.UI;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;
using BrinoNo.Geometry;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB.Mechanical;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using Application = System.Windows.Forms.Application;
using Form = System.Windows.Forms.Form;
using System.Runtime.CompilerServices;

namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public partial class FormCategoryShowDataForm : Form
    {
        private void TryDoSomething(Wall theOneWall, List<Wall> joinedWalls, DimensionedElement dimTheOneWall, XYZ oneStart,
                        List<DimensionedElement> dimensionElements, Line myLine, XYZ oneEnd, List<Wall> masterWalls)
        {
            // Arguments are reordered here so that myLine comes before oneStart and oneEnd. If the
            // callee assigns a new list to the ref parameter, only this method's reference
            // changes, but changes to the list's contents still reach the caller.
            GetWallEndsOrConnectingWallsOuterFaces(theOneWall, joinedWalls, dimTheOneWall, ref dimensionElements, myLine, oneStart, oneEnd, masterWalls);
        }
    }
}
