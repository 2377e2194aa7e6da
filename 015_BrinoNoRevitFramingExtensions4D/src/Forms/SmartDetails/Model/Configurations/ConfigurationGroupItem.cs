/*
 * Models a configuration group as an id and name display item, with a "-1" not-assigned item as a
 * placeholder. Equals and GetHashCode match items by Id, while IsEqualTo and the validity check
 * match by Name.
 */
using System;

using Ac.Mui;

using BrinoNo.Common.Model;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    public class ConfigurationGroupItem : DisplayModel
    {
        public ConfigurationGroupItem()
        {
        }

        public ConfigurationGroupItem(string id, string name) : base(id, name)
        {
        }

        /// <summary>
        /// Compares names only, so items with different ids but the same name match. other must not
        /// be null.
        /// </summary>
        public Boolean IsEqualTo(ConfigurationGroupItem other)
        {
            return this.Name == other.Name;
        }

        public static ConfigurationGroupItem GetNotAssignedItem()
        {
            return new ConfigurationGroupItem("-1", Localization.GetString("labelNotAssigned"));
        }

        /// <summary>
        /// An item is invalid when its name equals the localized not-assigned label, whatever its
        /// id.
        /// </summary>
        public Boolean IsValidConfigurationGroup()
        {
            return !IsEqualTo(GetNotAssignedItem());
        }

        /// <summary>
        /// Id-based, like GetHashCode, so sets and dictionaries treat items with equal ids as one
        /// key.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            var other = obj as ConfigurationGroupItem;
            if (ReferenceEquals(other, null)) return false;

            return this.Id == other.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
