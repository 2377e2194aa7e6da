// Stand-in for reading a Revit family file (.rfa): here a family file is plain XML, read into a loaded Family with its types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Format: a root &lt;Family name=".." category="OST_.." annotation="true|false"
    /// placement="CurveBased|.."&gt; (a FamilyPlacementType, OneLevelBased when left out) holding
    /// &lt;InstanceParameter name storage value/&gt; (the parameters every placed instance gets)
    /// and one &lt;Type name=".."&gt; per type with its &lt;Parameter name storage value/&gt;s.
    /// Storage is String, Integer, Double (feet) or ElementId, as in the model file.
    /// </summary>
    internal static class FamilyXml
    {
        internal static Family Load(Document document, string path)
        {
            XElement root = XDocument.Load(path).Root;
            if (root == null || root.Name.LocalName != "Family")
                throw new InvalidDataException(path + ": the root element must be <Family>.");
            string name = (string)root.Attribute("name") ?? Path.GetFileNameWithoutExtension(path);
            string categoryText = (string)root.Attribute("category") ?? "OST_GenericModel";
            ElementId category = int.TryParse(categoryText, NumberStyles.Integer, CultureInfo.InvariantCulture, out int categoryId)
                ? new ElementId(categoryId) : new ElementId((BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), categoryText));
            bool annotation = (bool?)root.Attribute("annotation") ?? category.IntegerValue == (int)BuiltInCategory.OST_GenericAnnotation;

            var family = new Family();
            family.SetNameInternal(name);
            family.SetCategoryInternal(category);
            family.FamilyPlacementType = (FamilyPlacementType)Enum.Parse(typeof(FamilyPlacementType), (string)root.Attribute("placement") ?? "OneLevelBased");
            foreach (XElement p in root.Elements("InstanceParameter"))
                family.InstanceParameters.Add(ReadParameter(p));
            document.AddElement(family);

            foreach (XElement node in root.Elements("Type"))
            {
                FamilySymbol symbol = annotation ? new AnnotationSymbolType() : new FamilySymbol();
                symbol.FamilyId = family.Id;
                symbol.SetNameInternal((string)node.Attribute("name") ?? name);
                symbol.SetCategoryInternal(category);
                foreach (XElement p in node.Elements("Parameter"))
                {
                    FamilyXmlParameter parameter = ReadParameter(p);
                    symbol.AddParameter(parameter.Definition, parameter.StorageType, parameter.Value);
                }
                document.AddElement(symbol);
            }
            return family;
        }

        private static FamilyXmlParameter ReadParameter(XElement node)
        {
            string name = (string)node.Attribute("name") ?? throw new InvalidDataException("a family parameter has no name.");
            var storage = (StorageType)Enum.Parse(typeof(StorageType), (string)node.Attribute("storage") ?? "String");
            string text = (string)node.Attribute("value");
            object value = null;
            if (text != null)
            {
                switch (storage)
                {
                    case StorageType.Integer: value = int.Parse(text, CultureInfo.InvariantCulture); break;
                    case StorageType.Double: value = double.Parse(text, CultureInfo.InvariantCulture); break;
                    case StorageType.ElementId: value = new ElementId(int.Parse(text, CultureInfo.InvariantCulture)); break;
                    default: value = text; break;
                }
            }
            return new FamilyXmlParameter(new InternalDefinition(name, BuiltInParameter.INVALID, null, null), storage, value);
        }
    }

    internal class FamilyXmlParameter
    {
        internal FamilyXmlParameter(Definition definition, StorageType storageType, object value)
        {
            Definition = definition;
            StorageType = storageType;
            Value = value;
        }

        internal Definition Definition { get; }

        internal StorageType StorageType { get; }

        internal object Value { get; }
    }
}
