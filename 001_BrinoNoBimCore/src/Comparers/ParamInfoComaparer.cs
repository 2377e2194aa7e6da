/*
 * Lets hash collections match ParamInfo values by their own hash codes alone.
 */
using System.Collections.Generic;

using BrinoNo.BimCore.Models.Parameters;

namespace BrinoNo.BimCore.Comparers
{
    public class ParamInfoComaparer : IEqualityComparer<ParamInfo>
    {
        public bool Equals(ParamInfo x, ParamInfo y)
        {
            // Two nulls match; null never matches a value.
            return x?.GetHashCode() == y?.GetHashCode();
        }

        public int GetHashCode(ParamInfo obj)
        {
            return obj.GetHashCode();
        }
    }
}
