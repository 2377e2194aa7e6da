namespace BrinoNo.Revit.SortMark
{
    class GlobalConstantsSM
    {
        /// <summary>
        /// Width of the parameter picker form.
        /// </summary>
        public static int SelectParameter_FormWidth = 400;
    }
}
