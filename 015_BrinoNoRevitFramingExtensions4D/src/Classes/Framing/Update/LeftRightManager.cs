/*
 * Stores a left and a right segment count given at construction and answers whether together they
 * make up exactly one segment.
 */
using System;
using System.Windows;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class LeftRightManager
    {
        private int _leftSegmentsCount;
        private int _rightSegmentsCount;
        public LeftRightManager(int leftSegmentsCount, int rightSegmentsCount)
        {
            _leftSegmentsCount = leftSegmentsCount;
            _rightSegmentsCount = rightSegmentsCount;
        }

        /// <summary>
        /// True only for counts (1,0) or (0,1); for example (1,1), (2,0) or (0,0) all fall through
        /// to false.
        /// </summary>
        public bool IsTopOrBottomSegmentSingleOne()
        {
            try
            {
                if (_leftSegmentsCount == 1 && _rightSegmentsCount == 0)
                {
                    return true;
                }
                else if (_leftSegmentsCount == 0 && _rightSegmentsCount == 1)
                {
                    return true;
                }

            }
            catch (Exception)
            {
            }
            // Reached whenever neither single-segment pair matched.
            return false;
        }
    }
}
