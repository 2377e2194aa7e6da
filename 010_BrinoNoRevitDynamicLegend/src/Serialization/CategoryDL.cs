/*
 * Holds a category's integer Id and Name as public fields, set together by the two-argument
 * constructor or left at defaults by the empty one.
 */
namespace BrinoNo.Revit.DynamicLegend.Serialization
{
    public class CategoryDL
    {
        /// <summary>
        /// Category Id
        /// </summary>
        public int Id;
        /// <summary>
        /// Category name
        /// </summary>
        public string Name;

        public CategoryDL()
        {
        }

        public CategoryDL(int Id, string Name)
        {
            this.Id = Id;
            this.Name = Name;
        }
    }
}
