namespace BrinoNo.GlobalConstants
{
    public static class GlobalConstantValues
    {
    }
}
