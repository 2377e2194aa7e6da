/*
 * Maps a takeoff catalog XML document onto classes that XmlSerializer can read and write. The root
 * Takeoff holds a Catalog array of top-level item groups. Each group carries Name and WBS
 * attributes and an array of nested groups. Nested groups add a CatalogId attribute but have no
 * children of their own, so the tree is exactly two levels deep. Every type is bound to the same
 * XML namespace, so elements in any other namespace are not matched. All properties are plain
 * field-backed accessors with no validation.
 */
using System.Xml.Serialization;

namespace BrinoNo.Revit.Extentions.Models
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://download.autodesk.com/us/navisworks/schemas/nw-TakeoffCatalog-10.0.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://download.autodesk.com/us/navisworks/schemas/nw-TakeoffCatalog-10.0.xsd", IsNullable = false)]
    public class Takeoff
    {

        /// <summary>
        /// Serialized as a Catalog wrapper element holding one ItemGroup element per entry. The
        /// field stays null when the Catalog element is absent.
        /// </summary>
        private TakeoffItemGroup[] catalogField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ItemGroup", IsNullable = false)]
        public TakeoffItemGroup[] Catalog
        {
            get
            {
                return this.catalogField;
            }
            set
            {
                this.catalogField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://download.autodesk.com/us/navisworks/schemas/nw-TakeoffCatalog-10.0.xsd")]
    public class TakeoffItemGroup
    {

        /// <summary>
        /// With XmlElement and no wrapper, nested groups appear as repeated ItemGroup children
        /// directly inside this group. The field stays null when a group has none.
        /// </summary>
        private TakeoffItemGroupItemGroup[] itemGroupField;

        private string nameField;

        /// <summary>
        /// Name and WBS are XML attributes on the group element, not child elements. A null value
        /// means the attribute is left out on write.
        /// </summary>
        private string wBSField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ItemGroup")]
        public TakeoffItemGroupItemGroup[] ItemGroup
        {
            get
            {
                return this.itemGroupField;
            }
            set
            {
                this.itemGroupField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WBS
        {
            get
            {
                return this.wBSField;
            }
            set
            {
                this.wBSField = value;
            }
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://download.autodesk.com/us/navisworks/schemas/nw-TakeoffCatalog-10.0.xsd")]
    public class TakeoffItemGroupItemGroup
    {

        private string nameField;

        private string wBSField;

        /// <summary>
        /// Only the nested level carries CatalogId; top-level groups have no such attribute.
        /// </summary>
        private string catalogIdField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string WBS
        {
            get
            {
                return this.wBSField;
            }
            set
            {
                this.wBSField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CatalogId
        {
            get
            {
                return this.catalogIdField;
            }
            set
            {
                this.catalogIdField = value;
            }
        }
    }
}
