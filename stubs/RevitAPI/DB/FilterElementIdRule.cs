// Stand-in for Revit's Autodesk.Revit.DB.FilterElementIdRule: an element-id parameter equal to a value (ID_PARAM is the element's own id).
namespace Autodesk.Revit.DB
{
    public class FilterElementIdRule : FilterRule
    {
        private readonly ElementId _parameterId;
        private readonly ElementId _value;

        internal FilterElementIdRule(ElementId parameterId, ElementId value)
        {
            _parameterId = parameterId;
            _value = value;
        }

        internal override bool Passes(Element element)
        {
            ElementId actual = _parameterId.IntegerValue == (int)BuiltInParameter.ID_PARAM
                ? element.Id
                : element.get_Parameter((BuiltInParameter)_parameterId.IntegerValue)?.AsElementId();
            return actual == _value;
        }
    }
}
