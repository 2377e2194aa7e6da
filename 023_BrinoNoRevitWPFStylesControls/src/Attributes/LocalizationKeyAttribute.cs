/*
 * Attaches a localization key, a fallback text and a suffix to a class, field or property. Text
 * looks up the key with the fallback and appends the postfix, so a key that resolves to "Width"
 * with the postfix ":" gives "Width:".
 */
using System;

namespace BrinoNo.Revit.WPFStyles.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
    public class LocalizationKeyAttribute : Attribute
    {
        public LocalizationKeyAttribute(string key, string defaultValue, string postfix)
        {
            Key = key;
            DefaultValue = defaultValue;
            Postfix = postfix;
        }

        public string Key { get; }

        public string DefaultValue { get; }

        public string Postfix { get; }

        public string Text => Ac.Mui.Localization.GetString(Key, DefaultValue) + Postfix;
    }
}
