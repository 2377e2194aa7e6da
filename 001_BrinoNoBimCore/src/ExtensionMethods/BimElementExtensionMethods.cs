using Autodesk.Revit.DB;

using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.Common.Model;

namespace BrinoNo.BimCore.ExtensionMethods
{
    public static class BimElementExtensionMethods
    {
        /// <summary>
        /// The element a display row stands for; null for a null row.
        /// </summary>
        public static IBimElement AsElementAndDocInstance(this DisplayModel<IBimElement> displayModel)
        {
            return displayModel?.Value;
        }

        /// <summary>
        /// The Revit parameter that p describes on the element, or null when the element does not
        /// have it or p is not read from a parameter.
        /// </summary>
        public static Parameter GetParameter(this IBimElement bimElement, ParamInfo p)
        {
            if (bimElement?.E == null)
                return null;
            return p?.ParameterProvider?.ParameterProvider?.Provide(bimElement.E);
        }
    }
}
