using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingDimensioning.Common.Providers.ParameterProviders
{
    public interface ISharedParameterProvider
    {
        /// <summary>
        /// One parameter of each shared parameter that elements of the category carry.
        /// </summary>
        List<Parameter> GetSharedParameters(int categoryId);
    }
}
