/*
 * Supplies a description attribute that builds its text on each read, passing the stored key and a
 * fallback to Ac.Mui.Localization.GetString and wrapping the result in a prefix and postfix.
 */
using System.Text;

namespace BrinoNo.SplitExtentions.HelperClasses
{
    public class LocalizedAttributeSplitExtensions : System.ComponentModel.DescriptionAttribute
    {
        private string _defaultValue;
        private string _postfix;
        private string _prefix;

        /// <summary>
        /// The key is stored by the base class as DescriptionValue.
        /// </summary>
        public LocalizedAttributeSplitExtensions(string displayNameKey, string defaultValue, string prefix, string postfix) : base(displayNameKey)
        {
            _defaultValue = defaultValue;
            _prefix = prefix;
            _postfix = postfix;
        }

        /// <summary>
        /// With empty prefix and postfix, only the looked-up text is returned.
        /// </summary>
        public LocalizedAttributeSplitExtensions(string displayNameKey, string defaultValue) : this(displayNameKey, defaultValue, "", "")
        {
        }

        public override string Description
        {
            get
            {
                return _prefix + Ac.Mui.Localization.GetString(DescriptionValue, _defaultValue) + _postfix;
            }
        }
    }
}
