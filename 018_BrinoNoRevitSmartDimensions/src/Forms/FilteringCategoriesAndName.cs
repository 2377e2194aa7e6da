namespace BrinoNo.Revit.SmartDimensions.Forms
{
    /// <summary>
    /// The wall selecting filters of one named wall dimensioning preset (same orientation,
    /// function and type are kept in the architectural, mechanical and structural flags).
    /// </summary>
    public class FilteringCategoriesAndName : FilteringCategories
    {
        public string name;

        public FilteringCategoriesAndName()
        {
        }

        public FilteringCategoriesAndName(bool architectural, bool mechanical, bool structural, string name)
            : base(architectural, mechanical, structural)
        {
            this.name = name;
        }
    }
}
