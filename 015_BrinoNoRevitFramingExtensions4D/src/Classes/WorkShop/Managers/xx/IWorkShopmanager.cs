namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers.xx
{
    /// <summary>
    /// A named configuration of one of the workshop tools.
    /// </summary>
    public interface IWorkShopmanager
    {
        string ConfigurationName { get; set; }
    }
}
