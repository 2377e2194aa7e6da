/*
 * Keeps key/value items in a list searched linearly by exact, case-sensitive key; duplicate keys
 * are not prevented.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData
{
  [System.Serializable]
  public class SMLastSortDataItems : List<SMLastSortDataItem>
  {

    public SMLastSortDataItems()
    {
    }

    public string GetValue(string key)
    {
      var propertyQuery = from i in this where i.Key == key select i.Value;
      
      // Returns the first matching value, or null when no item has the key.
      return propertyQuery.FirstOrDefault();
    }

    public bool ContainsKey(string key)
    {
      var propertyQuery = from i in this where i.Key == key select i.Value;

      return propertyQuery.Count() > 0;
    }
  }
}
