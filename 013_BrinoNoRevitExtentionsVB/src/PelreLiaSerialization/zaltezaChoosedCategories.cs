namespace BrinoNo.Revit.Extentions.VB.PelreLiaSerialization
{
    public class zaltezaChoosedCategories
    {
        /// <summary>
        /// The display name of a field or category key in the current language.
        /// </summary>
        public static string Translate(ref string name)
        {
            return Ac.Mui.Localization.GetString(name, name);
        }
    }
}
