// Stand-in for opening and saving a Revit project file: reads and writes a Document as plain XML (elements, types, views, levels, parameters).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Format: a root &lt;Model title=".." activeView="id" units="METRIC|IMPERIAL"&gt; holding one &lt;Element&gt; per element:
    /// id, class (a class of Autodesk.Revit.DB, e.g. Level, ViewPlan, WallType, Wall, FamilySymbol,
    /// or a full name), name, uniqueId, category (BuiltInCategory name or id), type, level, ownerView,
    /// group, pinned; class data: Level elevation; View viewType, scale, template, origin, viewDirection,
    /// upDirection, rightDirection; View3D perspective; ViewSheet placeholder; ViewSchedule
    /// titleblockRevision; ViewPlan areaScheme; AreaScheme grossBuildingArea; WallType kind; Wall
    /// structuralUsage; WallFoundation wall; Family placement; FamilySymbol family; FamilyInstance
    /// mirrored; a LocationCurve as start/end.
    /// Child &lt;Parameter name=".." storage="String|Integer|Double|ElementId" value=".."/&gt; with
    /// builtIn (BuiltInParameter name), guid (shared) or neither (project parameter, optional id),
    /// and optional readOnly, dataType, group. Points are "x,y,z" in feet, invariant culture.
    /// </summary>
    internal static class ModelXml
    {
        private static readonly string[] Namespaces =
        {
            "Autodesk.Revit.DB.", "Autodesk.Revit.DB.Architecture.", "Autodesk.Revit.DB.Structure.",
            "Autodesk.Revit.DB.Mechanical.", "Autodesk.Revit.DB.Plumbing.", "Autodesk.Revit.DB.Electrical.",
        };

        internal static Document Load(string path, Autodesk.Revit.ApplicationServices.Application application = null)
        {
            XDocument xml = XDocument.Load(path);
            XElement root = xml.Root;
            if (root == null || root.Name.LocalName != "Model")
                throw new InvalidDataException(path + ": the root element must be <Model>.");
            string title = (string)root.Attribute("title") ?? Path.GetFileNameWithoutExtension(path);
            var document = new Document(title, Path.GetFullPath(path));
            if (application != null) document.Application = application;
            document.DisplayUnitSystem = (DisplayUnit)Enum.Parse(typeof(DisplayUnit), (string)root.Attribute("units") ?? "METRIC");
            var definitions = new Dictionary<string, Definition>(StringComparer.Ordinal);
            foreach (XElement node in root.Elements("Element"))
            {
                try
                {
                    Element element = ReadElement(node, definitions);
                    document.LoadElement(element, (int?)node.Attribute("id"));
                }
                catch (Exception ex) when (!(ex is InvalidDataException))
                {
                    throw new InvalidDataException(string.Format("{0}: element {1}: {2}", path, (string)node.Attribute("id") ?? "?", ex.Message), ex);
                }
            }
            string activeView = (string)root.Attribute("activeView");
            if (activeView != null)
            {
                document.ActiveView = document.GetElement(new ElementId(int.Parse(activeView, CultureInfo.InvariantCulture))) as View;
                if (document.ActiveView == null)
                    throw new InvalidDataException(path + ": activeView " + activeView + " is not a view of the model.");
            }
            else
            {
                document.ActiveView = document.AllElements.OfType<View>().Where(v => !v.IsTemplate).OrderBy(v => v.Id.IntegerValue).FirstOrDefault();
            }
            document.IsModified = false;
            return document;
        }

        internal static void Save(Document document, string path)
        {
            var root = new XElement("Model", new XAttribute("title", document.Title), new XAttribute("units", document.DisplayUnitSystem));
            if (document.ActiveView != null) root.Add(new XAttribute("activeView", document.ActiveView.Id.IntegerValue));
            foreach (Element element in document.AllElements.OrderBy(e => e.Id.IntegerValue))
                root.Add(WriteElement(element));
            var xml = new XDocument(new XComment(" Revit model saved by the RevitHost stand-in. "), root);
            string directory = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
            xml.Save(path);
            document.IsModified = false;
        }

        private static Element ReadElement(XElement node, Dictionary<string, Definition> definitions)
        {
            string className = (string)node.Attribute("class") ?? "Element";
            Type type = FindClass(className);
            if (type == null || !typeof(Element).IsAssignableFrom(type))
                throw new InvalidDataException("unknown element class '" + className + "'.");
            var element = (Element)Activator.CreateInstance(type, true);

            element.SetNameInternal((string)node.Attribute("name"));
            string uniqueId = (string)node.Attribute("uniqueId");
            if (!string.IsNullOrEmpty(uniqueId)) element.UniqueId = uniqueId;
            string category = (string)node.Attribute("category");
            if (category != null) element.SetCategoryInternal(ParseCategory(category));
            element.SetTypeIdInternal(ReadId(node, "type"));
            element.LevelId = ReadId(node, "level");
            element.OwnerViewId = ReadId(node, "ownerView");
            element.GroupId = ReadId(node, "group");
            if ((bool?)node.Attribute("pinned") == true) element.Pinned = true;

            if (element is Level level) level.SetElevationInternal(ReadDouble(node, "elevation") ?? 0d);
            if (element is View view)
            {
                string viewType = (string)node.Attribute("viewType");
                if (viewType != null) view.ViewType = (ViewType)Enum.Parse(typeof(ViewType), viewType);
                int? scale = (int?)node.Attribute("scale");
                if (scale.HasValue) view.Scale = scale.Value;
                view.IsTemplate = (bool?)node.Attribute("template") ?? false;
                view.Origin = ReadXyz(node, "origin") ?? view.Origin;
                view.ViewDirection = ReadXyz(node, "viewDirection") ?? view.ViewDirection;
                view.UpDirection = ReadXyz(node, "upDirection") ?? view.UpDirection;
                view.RightDirection = ReadXyz(node, "rightDirection") ?? view.RightDirection;
            }
            if (element is View3D view3D) view3D.IsPerspective = (bool?)node.Attribute("perspective") ?? false;
            if (element is ViewSheet sheet) sheet.IsPlaceholder = (bool?)node.Attribute("placeholder") ?? false;
            if (element is ViewSchedule schedule) schedule.IsTitleblockRevisionSchedule = (bool?)node.Attribute("titleblockRevision") ?? false;
            if (element is ViewPlan plan) plan.AreaSchemeId = ReadId(node, "areaScheme");
            if (element is AreaScheme scheme) scheme.IsGrossBuildingArea = (bool?)node.Attribute("grossBuildingArea") ?? false;
            if (element is WallType wallType)
            {
                string kind = (string)node.Attribute("kind");
                if (kind != null) wallType.Kind = (WallKind)Enum.Parse(typeof(WallKind), kind);
            }
            if (element is Wall wall)
            {
                string usage = (string)node.Attribute("structuralUsage");
                if (usage != null) wall.StructuralUsage = (Structure.StructuralWallUsage)Enum.Parse(typeof(Structure.StructuralWallUsage), usage);
            }
            if (element is WallFoundation foundation) foundation.WallId = ReadId(node, "wall");
            if (element is Family family)
                family.FamilyPlacementType = (FamilyPlacementType)Enum.Parse(typeof(FamilyPlacementType), (string)node.Attribute("placement") ?? "OneLevelBased");
            if (element is FamilySymbol symbol) symbol.FamilyId = ReadId(node, "family");
            if (element is FamilyInstance instance) instance.Mirrored = (bool?)node.Attribute("mirrored") ?? false;
            XYZ start = ReadXyz(node, "start"), end = ReadXyz(node, "end");
            if (start != null && end != null) element.Location = new LocationCurve(Line.CreateBound(start, end));

            foreach (XElement p in node.Elements("Parameter"))
                ReadParameter(element, p, definitions);
            return element;
        }

        private static void ReadParameter(Element element, XElement node, Dictionary<string, Definition> definitions)
        {
            string name = (string)node.Attribute("name") ?? throw new InvalidDataException("a parameter has no name.");
            var storage = (StorageType)Enum.Parse(typeof(StorageType), (string)node.Attribute("storage") ?? "String");
            string builtIn = (string)node.Attribute("builtIn");
            string guid = (string)node.Attribute("guid");
            string id = (string)node.Attribute("id");
            string key = builtIn != null ? "b:" + builtIn : guid != null ? "g:" + guid.ToLowerInvariant() : "p:" + name + "|" + id;
            if (!definitions.TryGetValue(key, out Definition definition))
            {
                var dataType = new ForgeTypeId((string)node.Attribute("dataType"));
                var group = new ForgeTypeId((string)node.Attribute("group"));
                if (builtIn != null)
                    definition = new InternalDefinition(name, (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), builtIn), dataType, group);
                else if (guid != null)
                    definition = new ExternalDefinition(name, new Guid(guid), dataType, group);
                else
                    definition = new InternalDefinition(name, BuiltInParameter.INVALID,
                        id != null ? new ElementId(int.Parse(id, CultureInfo.InvariantCulture)) : ElementId.InvalidElementId, dataType, group);
                definitions[key] = definition;
            }
            Parameter existing = element.GetParameters(name).FirstOrDefault(x => SameDefinition(x.Definition, definition));
            if (existing != null) element.RemoveParameter(existing);
            element.AddParameter(definition, storage, ParseValue(storage, (string)node.Attribute("value")), (bool?)node.Attribute("readOnly") ?? false);
        }

        /// <summary>
        /// Only the attributes named in the format are written, so other element state, such as an
        /// Opening's host or a Material's MaterialClass, is gone after Save and Load, while a Revit
        /// project file keeps all of an element's data.
        /// </summary>
        private static XElement WriteElement(Element element)
        {
            var node = new XElement("Element",
                new XAttribute("id", element.Id.IntegerValue),
                new XAttribute("class", ClassName(element.GetType())),
                new XAttribute("name", element.Name ?? string.Empty),
                new XAttribute("uniqueId", element.UniqueId));
            Category category = element.Category;
            if (category != null)
                node.Add(new XAttribute("category", category.BuiltInCategory != BuiltInCategory.INVALID
                    ? category.BuiltInCategory.ToString() : category.Id.IntegerValue.ToString(CultureInfo.InvariantCulture)));
            WriteId(node, "type", element.GetTypeId());
            WriteId(node, "level", element.LevelId);
            WriteId(node, "ownerView", element.OwnerViewId);
            WriteId(node, "group", element.GroupId);
            if (element.Pinned) node.Add(new XAttribute("pinned", true));

            if (element is Level level) node.Add(new XAttribute("elevation", Format(level.Elevation)));
            if (element is View view)
            {
                node.Add(new XAttribute("viewType", view.ViewType), new XAttribute("scale", view.Scale));
                if (view.IsTemplate) node.Add(new XAttribute("template", true));
                node.Add(new XAttribute("origin", Format(view.Origin)), new XAttribute("viewDirection", Format(view.ViewDirection)),
                    new XAttribute("upDirection", Format(view.UpDirection)), new XAttribute("rightDirection", Format(view.RightDirection)));
            }
            if (element is View3D { IsPerspective: true }) node.Add(new XAttribute("perspective", true));
            if (element is ViewSheet { IsPlaceholder: true }) node.Add(new XAttribute("placeholder", true));
            if (element is ViewSchedule { IsTitleblockRevisionSchedule: true }) node.Add(new XAttribute("titleblockRevision", true));
            if (element is ViewPlan plan) WriteId(node, "areaScheme", plan.AreaSchemeId);
            if (element is AreaScheme { IsGrossBuildingArea: true }) node.Add(new XAttribute("grossBuildingArea", true));
            if (element is WallType wallType) node.Add(new XAttribute("kind", wallType.Kind));
            if (element is Wall wall) node.Add(new XAttribute("structuralUsage", wall.StructuralUsage));
            if (element is WallFoundation foundation) WriteId(node, "wall", foundation.WallId);
            if (element is Family family) node.Add(new XAttribute("placement", family.FamilyPlacementType));
            if (element is FamilySymbol symbol) WriteId(node, "family", symbol.FamilyId);
            if (element is FamilyInstance { Mirrored: true }) node.Add(new XAttribute("mirrored", true));
            // Only a location curve that is a Line is written, so a LocationPoint (its point and
            // rotation) or an arc location is lost on reload, whereas Revit keeps every element's
            // location in the file.
            if (element.Location is LocationCurve location && location.Curve is Line line)
                node.Add(new XAttribute("start", Format(line.GetEndPoint(0))), new XAttribute("end", Format(line.GetEndPoint(1))));

            foreach (Parameter parameter in element.GetOrderedParameters())
                node.Add(WriteParameter(parameter));
            return node;
        }

        private static XElement WriteParameter(Parameter parameter)
        {
            Definition definition = parameter.Definition;
            var node = new XElement("Parameter", new XAttribute("name", definition.Name));
            if (definition is InternalDefinition internalDefinition)
            {
                if (internalDefinition.BuiltInParameter != BuiltInParameter.INVALID)
                    node.Add(new XAttribute("builtIn", internalDefinition.BuiltInParameter));
                else if (internalDefinition.Id != ElementId.InvalidElementId)
                    node.Add(new XAttribute("id", internalDefinition.Id.IntegerValue));
            }
            else if (definition is ExternalDefinition externalDefinition)
            {
                node.Add(new XAttribute("guid", externalDefinition.GUID));
            }
            node.Add(new XAttribute("storage", parameter.StorageType));
            if (parameter.HasValue) node.Add(new XAttribute("value", FormatValue(parameter)));
            if (parameter.IsReadOnly) node.Add(new XAttribute("readOnly", true));
            if (!definition.GetDataType().Empty()) node.Add(new XAttribute("dataType", definition.GetDataType().TypeId));
            if (!definition.GetGroupTypeId().Empty()) node.Add(new XAttribute("group", definition.GetGroupTypeId().TypeId));
            return node;
        }

        private static bool SameDefinition(Definition a, Definition b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is InternalDefinition ia && b is InternalDefinition ib)
                return ia.BuiltInParameter != BuiltInParameter.INVALID ? ia.BuiltInParameter == ib.BuiltInParameter : ia.Name == ib.Name && ia.Id == ib.Id;
            return a is ExternalDefinition ea && b is ExternalDefinition eb && ea.GUID == eb.GUID;
        }

        private static Type FindClass(string className)
        {
            var assembly = typeof(Element).Assembly;
            if (className.Contains(".")) return assembly.GetType(className);
            return Namespaces.Select(ns => assembly.GetType(ns + className)).FirstOrDefault(t => t != null);
        }

        private static string ClassName(Type type) =>
            type.Namespace == "Autodesk.Revit.DB" ? type.Name : type.FullName;

        private static ElementId ParseCategory(string text)
        {
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id)) return new ElementId(id);
            return new ElementId((BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), text));
        }

        private static object ParseValue(StorageType storage, string text)
        {
            if (text == null) return null;
            switch (storage)
            {
                case StorageType.Integer: return int.Parse(text, CultureInfo.InvariantCulture);
                case StorageType.Double: return double.Parse(text, CultureInfo.InvariantCulture);
                case StorageType.ElementId: return new ElementId(int.Parse(text, CultureInfo.InvariantCulture));
                case StorageType.String: return text;
                default: return null;
            }
        }

        private static string FormatValue(Parameter parameter)
        {
            switch (parameter.StorageType)
            {
                case StorageType.Integer: return parameter.AsInteger().ToString(CultureInfo.InvariantCulture);
                case StorageType.Double: return Format(parameter.AsDouble());
                case StorageType.ElementId: return parameter.AsElementId().IntegerValue.ToString(CultureInfo.InvariantCulture);
                default: return parameter.AsString() ?? string.Empty;
            }
        }

        private static ElementId ReadId(XElement node, string attribute)
        {
            int? id = (int?)node.Attribute(attribute);
            return id.HasValue ? new ElementId(id.Value) : ElementId.InvalidElementId;
        }

        private static void WriteId(XElement node, string attribute, ElementId id)
        {
            if (id != null && id != ElementId.InvalidElementId) node.Add(new XAttribute(attribute, id.IntegerValue));
        }

        private static double? ReadDouble(XElement node, string attribute)
        {
            string text = (string)node.Attribute(attribute);
            return text == null ? (double?)null : double.Parse(text, CultureInfo.InvariantCulture);
        }

        private static XYZ ReadXyz(XElement node, string attribute)
        {
            string text = (string)node.Attribute(attribute);
            if (text == null) return null;
            double[] v = text.Split(',').Select(s => double.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
            if (v.Length != 3) throw new InvalidDataException(attribute + " must be \"x,y,z\".");
            return new XYZ(v[0], v[1], v[2]);
        }

        private static string Format(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        private static string Format(XYZ point) => Format(point.X) + "," + Format(point.Y) + "," + Format(point.Z);
    }
}
