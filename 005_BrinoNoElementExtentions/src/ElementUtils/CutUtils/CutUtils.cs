namespace BrinoNo.ElementUtils.CutUtils
{
    public static class CutUtils
    {
        /// <summary>
        /// Solid to solid cuts also split the faces they cut.
        /// </summary>
        public static bool CUT_SPLIT_FACES;
    }
}
