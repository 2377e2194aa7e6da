namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// An entry of a choice list: the id of the chosen item ("-1" for none) and its display name.
    /// </summary>
    public class GuidAndName
    {
        public GuidAndName()
        {
        }

        public GuidAndName(string guid, string name)
        {
            GUID = guid;
            Name = name;
        }

        public string GUID { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
