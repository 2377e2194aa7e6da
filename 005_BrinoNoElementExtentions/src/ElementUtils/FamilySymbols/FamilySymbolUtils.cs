namespace BrinoNo.ElementUtils.FamilySymbols
{
    public static class FamilySymbolUtils
    {
    }
}
