/*
 * Maps parameter internal names to the marks of their values, and writes itself to XML by hand
 * because a dictionary cannot be serialized directly. The configuration constructor fills it by
 * numbering type, and GetMark looks up a parameter's entry and asks it for a value's mark. ReadXml
 * and WriteXml store only the SMEnum items and rebuild the keys from each item's ParameterName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The enumerated parameters of a configuration, by parameter internal name, with the marks
    /// of their values. Wall numbering uses the wall function; structural numbering uses every
    /// built-in whole-number parameter it groups or numbers by, with the values its elements have.
    /// </summary>
    [Serializable]
    public class SMEnums : Dictionary<string, SMEnum>, IXmlSerializable
    {
        /// <summary>
        /// One serializer for every item; XmlInclude on SMEnum also lets it read and write the
        /// wall-function subclass.
        /// </summary>
        private static readonly XmlSerializer ItemSerializer = new XmlSerializer(typeof(SMEnum));

        public SMEnums()
        {
        }

        public SMEnums(SMConfig config)
        {
            if (config == null)
                return;
            // Wall numbering gets only the default wall-function letters, whatever the
            // configuration groups by.
            if (config.NumberingType == SMNumberingType.WallSubnumberingAndMarking)
            {
                var wallFunction = SMEnumWallFunction.CreateDefault();
                this[wallFunction.ParameterName] = wallFunction;
                return;
            }
            if (config.NumberingType == SMNumberingType.Standard)
                return;
            // Structural types get one entry per built-in integer parameter used for grouping or
            // numbering. Each value found in the document starts with its display text as both
            // name and mark.
            foreach (SMParameter parameter in config.GetBuildInParameters().Where(p => p.StorageType == SMParameter.ParameterStorageType.Integer))
            {
                var smEnum = new SMEnum(parameter.InternalName);
                foreach (var value in ValuesInDocument(config, parameter))
                    smEnum.AddIfNotContains(value.Key, value.Value, value.Value);
                this[parameter.InternalName] = smEnum;
            }
        }

        public string GetMark(SMParameter parameter, object value)
        {
            // A parameter with no entry gives null, so its raw value is used.
            if (parameter == null || !TryGetValue(parameter.InternalName, out SMEnum smEnum))
                return null;
            return smEnum.GetMark(value);
        }

        private static Dictionary<int, string> ValuesInDocument(SMConfig config, SMParameter parameter)
        {
            var result = new Dictionary<int, string>();
            Document doc = config.Document;
            // Returns no values without a document, without a category, or when the internal name
            // is not a BuiltInParameter name.
            if (doc == null || config.CategoryId == -1 || !Enum.TryParse(parameter.InternalName, out BuiltInParameter bip))
                return result;
            foreach (Element element in new FilteredElementCollector(doc).OfCategoryId(new ElementId(config.CategoryId)).WhereElementIsNotElementType().ToElements())
            {
                // Type parameters are read from each instance's type; instances whose type or
                // parameter is missing are skipped.
                Element source = parameter.IsTypeSource ? doc.GetElement(element.GetTypeId()) : element;
                Parameter found = source?.get_Parameter(bip);
                // The first element holding a value names it; later elements with the same integer
                // do not change it.
                if (found != null && found.HasValue && !result.ContainsKey(found.AsInteger()))
                    result[found.AsInteger()] = found.AsValueString() ?? found.AsInteger().ToString();
            }
            return result;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty)
                return;
            // Skips whitespace and other non-element nodes; an item whose ParameterName repeats
            // replaces the earlier one.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Read();
                    continue;
                }
                if (ItemSerializer.Deserialize(reader) is SMEnum item)
                    this[item.ParameterName] = item;
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Items are written one after another with no wrapper, which is what ReadXml expects
            // between the start and end tags.
            foreach (SMEnum item in Values)
                ItemSerializer.Serialize(writer, item);
        }
    }
}
