/*
 * Holds a snapshot of one Revit element's placement: its id, insertion point, host element, facing
 * and hand orientation vectors, and rotation. Every value is exposed through plain read-write
 * properties, with no validation or derived values.
 */
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Forms
{
    public class SelectedElementsInfo
    {
        private ElementId _id;

        private XYZ _insertionPoint;

        private Element _host;

        private XYZ _facingOrientation;

        private XYZ _handOrientation;

        private double _rotation;

        public XYZ HandOrientation
        {
            get => _handOrientation;
            set => _handOrientation = value;
        }

        public XYZ FacingOrientation
        {
            get => _facingOrientation;
            set => _facingOrientation = value;
        }

        public double Rotation
        {
            get => _rotation;
            set => _rotation = value;
        }

        public Element Host
        {
            get => _host;
            set => _host = value;
        }

        /// <summary>
        /// Short form for elements without orientation data. Facing and hand orientation stay null
        /// and rotation stays 0 until their setters assign them.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
        }

        /// <summary>
        /// Full form. It stores each argument exactly as given, with no null checks on the id,
        /// vectors or host.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host, XYZ facing, double rotation, XYZ handOrientation)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
            _facingOrientation = facing;
            _rotation = rotation;
            _handOrientation = handOrientation;
        }

        public XYZ InsertionPoint
        {
            get => _insertionPoint;
            set => _insertionPoint = value;
        }

        public ElementId Id
        {
            get => _id;
            set => _id = value;
        }
    }
}
