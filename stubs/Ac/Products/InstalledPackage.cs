// Stand-in for the maker's installed package: a package as installed on this machine, read from the package definition file that ships beside the add-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Ac.Products
{
    /// <summary>
    /// Definition file format: a root &lt;Package id name displayName versionMajor versionMinor
    /// versionBuild language&gt; with &lt;Parameter key value/&gt; children and &lt;Component id name
    /// displayName libraryLocation&gt; children that hold their own &lt;Parameter&gt;s.
    /// </summary>
    public class InstalledPackage
    {
        public Package Package { get; set; } = new Package();

        public string Language { get; set; } = "en";

        public string Folder { get; set; }

        public List<InstalledComponent> Components { get; } = new List<InstalledComponent>();

        public InstalledComponent GetComponent(string componentId) =>
            Components.FirstOrDefault(c => string.Equals(c.Component.Definition.Id, componentId, StringComparison.OrdinalIgnoreCase));

        public static InstalledPackage Load(string definitionFile)
        {
            XElement root = XDocument.Load(definitionFile).Root;
            if (root == null || root.Name.LocalName != "Package")
                throw new InvalidDataException(definitionFile + ": the root element must be <Package>.");
            var installed = new InstalledPackage
            {
                Folder = Path.GetDirectoryName(Path.GetFullPath(definitionFile)),
                Language = (string)root.Attribute("language") ?? "en",
            };
            Package package = installed.Package;
            package.Definition.Id = (string)root.Attribute("id");
            package.Definition.Name = (string)root.Attribute("name") ?? package.Definition.Id;
            package.Definition.VersionMajor = ReadInt(root, "versionMajor");
            package.VersionMinor = ReadInt(root, "versionMinor");
            package.VersionBuild = ReadInt(root, "versionBuild");
            package.DisplayName = (string)root.Attribute("displayName") ?? package.Definition.Name;
            ReadParameters(root, package.Parameters);
            foreach (XElement node in root.Elements("Component"))
            {
                var component = new Component();
                component.Definition.Id = (string)node.Attribute("id");
                component.Definition.Name = (string)node.Attribute("name") ?? component.Definition.Id;
                component.DisplayName = (string)node.Attribute("displayName") ?? component.Definition.Name;
                ReadParameters(node, component.Parameters);
                package.Components.Add(component);
                string library = (string)node.Attribute("libraryLocation");
                if (!string.IsNullOrEmpty(library) && !Path.IsPathRooted(library))
                    library = Path.Combine(installed.Folder, library);
                installed.Components.Add(new InstalledComponent { Component = component, Package = installed, LibraryLocation = library });
            }
            return installed;
        }

        private static void ReadParameters(XElement node, ParameterList parameters)
        {
            foreach (XElement p in node.Elements("Parameter"))
                parameters.Add(new Parameter { Key = (string)p.Attribute("key"), Value = (string)p.Attribute("value") ?? p.Value });
        }

        private static int ReadInt(XElement node, string attribute)
        {
            string text = (string)node.Attribute(attribute);
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
        }
    }
}
