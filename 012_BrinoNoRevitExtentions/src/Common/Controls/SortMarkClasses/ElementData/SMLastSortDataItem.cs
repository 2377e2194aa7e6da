/*
 * Holds one key/value pair as two XML attributes; the empty constructor is what XmlSerializer uses
 * to create it.
 */
using System.Xml.Serialization;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData
{
  [System.Serializable]
  public class SMLastSortDataItem
  {
    [XmlAttribute]
    public string Key;
    [XmlAttribute]
    public string Value;

    public SMLastSortDataItem()
    {
    }

    public SMLastSortDataItem(string key, string value)
    {
      Key = key;
      Value = value;
    }
  }
}
