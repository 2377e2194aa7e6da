/*
 * Plain data holder with public fields and no behaviour. It groups a Revit line, a family
 * instance, a counter starting at zero, a room number and name, and an offset.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Xml.XPath;

using BrinoNo.ElementExtentions;
using BrinoNo.Geometry;

namespace BrinoNo.Revit.Extentions.VB
{
    class zaltezaPlintusData
    {
        public Autodesk.Revit.DB.Line Line;
        public FamilyInstance FamilyInstance;
        public int Number = 0;
        public string RoomNumber;
        public string RoomName;
        public double Offset;
    }
}
