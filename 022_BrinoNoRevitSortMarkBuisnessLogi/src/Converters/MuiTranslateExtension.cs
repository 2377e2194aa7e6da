/*
 * Resolves a localized string by key whenever XAML evaluates this markup extension, then appends
 * Postfix to it. Key, DefaultValue and Postfix can be given as constructor arguments or set as
 * properties, and all three only matter at the moment ProvideValue runs.
 */
using System;
using System.Text;
using System.Windows.Markup;
using Ac.Mui;

namespace BrinoNo.Revit.SortMark.BuisnessLogic.Converters
{
    public class MuiTranslateExtension : MarkupExtension
    {
        private string _key;
        private string _defaultValue;
        [ConstructorArgument("defaultValue")]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        /// <summary>
        /// Starts empty so that, when no postfix is set, the concatenation in ProvideValue leaves
        /// the translated text unchanged.
        /// </summary>
        private string _postfix = "";
        public MuiTranslateExtension()
        {
        }

        public MuiTranslateExtension(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        [ConstructorArgument("postfix")]
        public string Postfix
        {
            get { return _postfix; }
            set { _postfix = value; }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A non-null DefaultValue selects the two-argument GetString overload; otherwise the
            // key-only overload is used.
            if (_defaultValue != null)
            {
                return Localization.GetString(_key, _defaultValue) + _postfix;
            }

            return Localization.GetString(_key) + _postfix;
        }
    }
}
