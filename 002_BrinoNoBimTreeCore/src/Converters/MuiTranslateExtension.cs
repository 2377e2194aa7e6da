/*
 * WPF markup extension that, when XAML evaluates it, looks up a localized string for Key through
 * Mui.Localization and appends Postfix. Key and default come either from the two-argument
 * constructor or from the property setters.
 */
using System;
using System.Windows.Markup;

namespace BrinoNo.BimTreeCore.Converters
{
    using Mui = Ac.Mui;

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
        /// Starts empty, so an unset Postfix appends nothing; a null Postfix also appends nothing,
        /// because C# string concatenation treats null as empty.
        /// </summary>
        private string _postfix = string.Empty;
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
            get => _postfix;
            set => _postfix = value;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null default uses the one-argument lookup; any non-null default is passed along as
            // the second argument.
            if (_defaultValue is null)
                return Mui.Localization.GetString(_key) + _postfix;
            else
                return Mui.Localization.GetString(_key, this._defaultValue) + _postfix;
        }
    }
}
