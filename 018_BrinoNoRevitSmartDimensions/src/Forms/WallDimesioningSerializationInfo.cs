/*
 * Holds nine independent on/off choices for wall dimensioning in one mutable object. Callers
 * either build it empty and set each property, or pass all nine values in order to the full
 * constructor. The class reads no flag itself and enforces no rule between them.
 */
namespace BrinoNo.Revit.SmartDimensions.Forms
{
    public class WallDimesioningSerializationInfo
    {
        /// <summary>
        /// Each field backs exactly one public property and has no other reader or writer here.
        /// </summary>
        private bool _onlyOnWall, _onHostedElements, _onJoinedWalls, _centerline, _grids, _separateDimensions, _removeGridsDuplicate, _selectDimension, _joinGridDimension;

        /// <summary>
        /// Leaves every flag at its default of false, so no option is on until a caller sets it.
        /// </summary>
        public WallDimesioningSerializationInfo()
        {
        }

        /// <summary>
        /// All nine arguments are bool, so swapping two of them still compiles; callers must keep
        /// this parameter order.
        /// </summary>
        public WallDimesioningSerializationInfo(bool onlyOnWall, bool onHostedElements, bool onJoinedWalls, bool centerline, bool grids, bool separateDimensions, bool removeGridsDuplicate, bool selectDimension, bool joinGridDimension)
        {
            _onlyOnWall = onlyOnWall;
            _onHostedElements = onHostedElements;
            _onJoinedWalls = onJoinedWalls;
            _centerline = centerline;
            _grids = grids;
            _separateDimensions = separateDimensions;
            _removeGridsDuplicate = removeGridsDuplicate;
            _selectDimension = selectDimension;
            _joinGridDimension = joinGridDimension;
        }

        public bool OnlyOnWall
        {
            get { return _onlyOnWall; }
            set { _onlyOnWall = value; }
        }

        public bool OnHostedElements
        {
            get { return _onHostedElements; }
            set { _onHostedElements = value; }
        }

        public bool OnJoinedWalls
        {
            get { return _onJoinedWalls; }
            set { _onJoinedWalls = value; }
        }

        public bool Centerline
        {
            get { return _centerline; }
            set { _centerline = value; }
        }

        public bool Grids
        {
            get { return _grids; }
            set { _grids = value; }
        }

        public bool SeparateDimensions
        {
            get { return _separateDimensions; }
            set { _separateDimensions = value; }
        }

        public bool RemoveGridsDuplicate
        {
            get { return _removeGridsDuplicate; }
            set { _removeGridsDuplicate = value; }
        }

        public bool SelectDimension
        {
            get { return _selectDimension; }
            set { _selectDimension = value; }
        }

        /// <summary>
        /// Like the other properties, this passes the value straight through with no check.
        /// </summary>
        public bool JoinGridDimension
        {
            get { return _joinGridDimension; }
            set { _joinGridDimension = value; }
        }
    } /* SerializationInfo */
}
