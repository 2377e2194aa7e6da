namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// A spot dimension a tool placed in a view, kept by its element's unique id.
    /// </summary>
    public class SpotDimensionInstance
    {
        public SpotDimensionInstance()
        {
        }

        public SpotDimensionInstance(Autodesk.Revit.DB.Element spotDimension)
        {
            SpotDimension = new SpotDimensionElement { Uid = spotDimension.UniqueId };
        }

        public SpotDimensionElement SpotDimension { get; set; }
    }

    public class SpotDimensionElement
    {
        public string Uid { get; set; }
    }
}
