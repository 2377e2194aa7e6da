namespace BrinoNo.Shared.Utilities
{
    public static class SharedUtilities
    {
    }
}
