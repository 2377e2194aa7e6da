/*
 * Finds anchor points on the outline of an element as seen in a view, so a tag can be placed
 * against a chosen edge or corner. The constructor measures the element once and stores four
 * extreme corners along the view's right and up directions. GetPoint then combines those corners
 * according to a horizontal and a vertical rule. An assembly instance with exactly one loadable
 * first-level member is measured through that member; otherwise it is measured through a point set
 * taken from its frame hosts or its remaining members. The measured element is kept so GetPoint
 * can fall back to its model bounding box.
 */
using BrinoNo.ElementUtils.GeometryUtils;
using BrinoNo.Revit.Extentions.GravityPoint;
using BrinoNo.Revit.FramingExtensions4D.Classes.Utils;
using BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using System.Collections.Generic;
using System.Linq;
using TestStack.White.SystemExtensions;
namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap
{
    public class PlacePointInPrefferedElementEdgePosition
    {
        /// <summary>
        /// The four corners are filled by reference in the constructor; GetPoint uses them only
        /// when all four are non-null.
        /// </summary>
        public XYZ bottomLeft;
        public XYZ bottomRight;

        public XYZ topLeft;

        public XYZ topRight;

        private Element _elForGeometryMeasure;


        /// <summary>
        /// Read from the original element before any member substitution, so an assembly keeps its
        /// own category even when a single member is measured.
        /// </summary>
        private BuiltInCategory ElementCategory;

        public PlacePointInPrefferedElementEdgePosition(Element elToTag, View view)
        {
            List<XYZ> pointsOfAssemblyInstance = null;
            ElementCategory = (BuiltInCategory)elToTag.Category.Id.IntegerValue;
            var assemblyInstance = elToTag as AssemblyInstance;
            if (assemblyInstance != null)
            {
                // Members whose lookup throws or returns null are left out of the list.
                var allFirstLevelMemberIds = assemblyInstance.GetMemberIds().ToList();
                var memberElements = new List<Element>();
                foreach (var elId in allFirstLevelMemberIds)
                {
                    try
                    {
                        var el = ElementUtils.CollectorUtils.GetElement(assemblyInstance.Document, elId);
                        if (el != null)
                        {
                            memberElements.Add(el);
                        }
                    }
                    catch
                    {
                    }
                }

                // With no loadable members the else branch still runs and passes an empty list to
                // the point collection.
                if (memberElements.Count == 1)
                {
                    elToTag = memberElements[0];
                }
                else
                {
                    pointsOfAssemblyInstance = GetPointsOfAssemblyInstance(assemblyInstance, memberElements);
                }
            }

            _elForGeometryMeasure = elToTag;
            // The view's right, view and up directions give the frame in which left, right, top
            // and bottom are judged. pointsOfAssemblyInstance stays null for ordinary elements and
            // single-member assemblies.
            ElementGeometryBoundaryUtils.GetMostDistantPointsOfElement(
                elToTag, view.RightDirection,
                view.ViewDirection, view.UpDirection,
                ref bottomLeft, ref bottomRight, ref topLeft, ref topRight, true, pointsOfAssemblyInstance, true);
        }

        /// <summary>
        /// Getter for _elForGeometryMeasure
        /// </summary>
        public Element GetElementForGeometryMeasure() => _elForGeometryMeasure;

        /// <summary>
        /// Setup anchor point which is used to align the tag preffered position to element edge.
        /// If rule is invalid then return center of element
        /// If element is spotelevation or spotcoordinates return center 
        /// </summary>
        /// <param name="td">TaggingDetails containe infomation about prefered tag position rule</param>
        /// <returns>Anchor point</returns>
        public XYZ GetPoint(TaggingDetails td)
        {
            return GetPoint(td.PreferredPosition.TagginRulePositionHorizontal, td.PreferredPosition.TagginRulePositionVertical);
        }

        /// <summary>
        ///  Setup anchor point which is used to align the tag preffered position to element edge.
        /// If rule is invalid then return center of element
        /// If element is spotelevation or spotcoordinates return center 
        /// </summary>
        /// <param name="tHor">Tagging Rule Position Horizontal</param>
        /// <param name="tVer">Tagging Rule Position Vertical</param>
        /// <returns>Anchor point</returns>
        public XYZ GetPoint(TagginRulePositionHorizontal tHor, TagginRulePositionVertical tVer)
        {
            // Each edge-centre rule averages the two corners of that edge, and each corner rule
            // returns the corner itself. For instance, Center with Top, given topLeft (0,2,0) and
            // topRight (4,2,0), yields (2,2,0).
            if (topLeft != null && topRight != null && bottomLeft != null && bottomRight != null)
            {
                if (tHor == TagginRulePositionHorizontal.Center && tVer == TagginRulePositionVertical.Top)
                {
                    return 0.5 * (topLeft + topRight);
                }
                else if (tHor == TagginRulePositionHorizontal.Center && tVer == TagginRulePositionVertical.Bottom)
                {
                    return 0.5 * (bottomLeft + bottomRight);
                }
                else if (tHor == TagginRulePositionHorizontal.Left && tVer == TagginRulePositionVertical.Center)
                {
                    return 0.5 * (bottomLeft + topLeft);
                }
                else if (tHor == TagginRulePositionHorizontal.Right && tVer == TagginRulePositionVertical.Center)
                {
                    return 0.5 * (bottomRight + topRight);
                }
                else if (tHor == TagginRulePositionHorizontal.Left && tVer == TagginRulePositionVertical.Bottom)
                {
                    return bottomLeft;
                }
                else if (tHor == TagginRulePositionHorizontal.Left && tVer == TagginRulePositionVertical.Top)
                {
                    return topLeft;
                }
                else if (tHor == TagginRulePositionHorizontal.Right && tVer == TagginRulePositionVertical.Top)
                {
                    return topRight;
                }
                else if (tHor == TagginRulePositionHorizontal.Right && tVer == TagginRulePositionVertical.Bottom)
                {
                    return bottomRight;
                }
                else if (ElementCategory == (BuiltInCategory)(-2009030) || ElementCategory == (BuiltInCategory)(-2000267)) // spot coord or spot elevation
                {
                    var bbox = _elForGeometryMeasure.get_BoundingBox(null);
                    return 0.5 * (bbox.Min + bbox.Max);
                }
                else return 0.25 * (bottomLeft + topLeft + bottomRight + topRight);
            }
            else
            {
                // When any corner is missing, the result depends only on the model bounding box of
                // the measured element.
                var bb = _elForGeometryMeasure.get_BoundingBox(null);
                return ((bb.Min + bb.Max) / 2);
            }
        }

        /// <summary>
        /// Removes gravity-point elements and frame hosts from the passed list in place. It then
        /// collects geometry points from the frame hosts when any exist, otherwise from the members
        /// left.
        /// </summary>
        private List<XYZ> GetPointsOfAssemblyInstance(AssemblyInstance assemblyInstance, List<Element> members)
        {
            List<XYZ> pointsOfAssemblyInstance = new List<XYZ>();
            var frameHosts = FrameAssemblyUtils.GetFrameHostFromMembers(members).Cast<Element>().ToList();
            members.RemoveAll(GravityPointManager.IsElementPelreLiaGravityPoint);
            if (frameHosts.Any())
            {
                members.RemoveAll(x => frameHosts.Any(y => y.Id == x.Id));
            }

            var geoninfo = ElementGeometryBoundaryUtils.GetAllPointsInGeometry((frameHosts.Count > 0) ? frameHosts : members);
            return geoninfo;
        }
    }
}
