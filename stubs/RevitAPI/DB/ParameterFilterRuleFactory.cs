// Stand-in for Revit's Autodesk.Revit.DB.ParameterFilterRuleFactory: builds parameter filter rules.
namespace Autodesk.Revit.DB
{
    public static class ParameterFilterRuleFactory
    {
        public static FilterRule CreateEqualsRule(ElementId parameter, ElementId value) =>
            new FilterElementIdRule(parameter ?? throw new System.ArgumentNullException(nameof(parameter)), value);
    }
}
