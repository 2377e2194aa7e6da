// Stand-in for the maker's Ac.Products.Licence.LicenceState: whether a package holds a licence on this machine.
namespace Ac.Products.Licence
{
    public enum LicenceState
    {
        Unlicensed = 0,
    }
}
