using System.Windows.Data;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.Common.ValueProviders.Interfaces;

namespace BrinoNo.BimTreeCore.Manager
{
    /// <summary>
    /// Binding mode of a grid column: read-only parameters and parameters that cannot be written
    /// are bound one way, the others two way.
    /// </summary>
    public class BindingModeByParamInfoProvider : IValueProvider<ParamInfo, BindingMode>
    {
        public BindingMode Provide(ParamInfo item)
        {
            if (item == null || item.IsReadOnly || item.ParameterProvider == null || item.ValueConverterToApi == null)
                return BindingMode.OneWay;
            return BindingMode.TwoWay;
        }
    }
}
