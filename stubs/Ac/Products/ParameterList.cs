// Stand-in for the maker's parameter list of a package or component definition: a list looked up by key.
using System.Collections.Generic;

namespace Ac.Products
{
    public class ParameterList : List<Parameter>
    {
        public string GetValue(string key)
        {
            return Find(p => p.Key == key)?.Value;
        }
    }
}
