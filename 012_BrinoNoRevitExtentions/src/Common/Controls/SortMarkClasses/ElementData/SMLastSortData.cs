/*
 * Stores a category name, a sort-mark parameter name and a list of key/value items, and turns them
 * into XML text and back with XmlSerializer; the two names become attributes of the root element.
 */
using System.IO;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.ElementData
{
  [System.Serializable]
  public class SMLastSortData
  {
    [XmlAttribute]
    public string CategoryName;
    [XmlAttribute]
    public string SortMarkParameterInternalName;
    
    public SMLastSortDataItems DataItems = new SMLastSortDataItems();

    /// <summary>
    /// XmlSerializer needs this public parameterless constructor to create instances.
    /// </summary>
    public SMLastSortData()
    {
    }

    public SMLastSortData(string categoryName, string parameterName) : this()
    {
      SortMarkParameterInternalName = parameterName;
      CategoryName = categoryName;
    }

    public string GetName()
    {
      return GetName(CategoryName, SortMarkParameterInternalName);
    }

    /// <summary>
    /// Both overloads build the same name, e.g. category "Walls" and parameter "Mark" give a name
    /// ending in "-Walls-Mark.xml".
    /// </summary>
    public static string GetName(string categoryName, string parameterName)
    {
      return $"PelreLia.Revit.BID.SortMark.ElementData.SMLastSortData-{categoryName}-{parameterName}.xml";
    }

    public static SMLastSortData DeSerialize(string content)
    {
      SMLastSortData deserializeObject = null;
      var serializer = new XmlSerializer(typeof(SMLastSortData));
      var reader = new StringReader(content);
      deserializeObject = (SMLastSortData)serializer.Deserialize(reader);
      return deserializeObject;
     }

    public string Serialize()
    {
      string result = null;
      var ns = new XmlSerializerNamespaces();
      // An empty prefix and namespace keep the default xsi and xsd declarations off the root
      // element.
      ns.Add("", "");
      var serializer = new XmlSerializer(typeof(SMLastSortData));
      var writter = new StringWriter();
      serializer.Serialize(writter, this, ns);
      result = writter.ToString();
      return result;
    }
  }
}
