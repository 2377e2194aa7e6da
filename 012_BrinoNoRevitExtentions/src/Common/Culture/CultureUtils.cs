using System.Globalization;
using System.Threading;

namespace BrinoNo.Revit.Extentions.Common.Culture
{
    public static class CultureUtils
    {
        /// <summary>
        /// Windows and resources of the thread speak the language (a culture name such as "en");
        /// an unknown name leaves the culture as it is.
        /// </summary>
        public static void SetUiCulture(string language)
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);
            }
            catch (CultureNotFoundException)
            {
            }
        }
    }
}
