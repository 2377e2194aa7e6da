using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace BrinoNo.CommonControls.UI.GetValueViews
{
    /// <summary>
    /// Asks the user for one text value, such as a new configuration name. OK is refused while
    /// the value is empty, names a reserved value, or (with CheckIsValidFileName) is no valid file
    /// name.
    /// </summary>
    public partial class GetValue : Window
    {
        public bool CheckIsValidFileName { get; set; }

        /// <summary>
        /// Values that may not be entered again, compared without case and outer spaces.
        /// </summary>
        public List<string> ReservedNames { get; set; } = new List<string>();

        /// <summary>
        /// The confirmed value; null until OK is accepted.
        /// </summary>
        public string UserValue { get; private set; }

        public GetValue(bool isAutoWindowSize)
        {
            InitializeComponent();
            if (isAutoWindowSize)
            {
                SizeToContent = SizeToContent.WidthAndHeight;
            }
            else
            {
                SizeToContent = SizeToContent.Height;
                Width = 400;
            }
            Loaded += (s, e) =>
            {
                tbValue.Focus();
                tbValue.SelectAll();
            };
        }

        public bool? ShowDialog(string caption, string valueCaption, string value, string okContent, string okTooltip, bool checkIsValidFileName)
        {
            Title = caption;
            labelValue.Content = valueCaption;
            tbValue.Text = value;
            if (!string.IsNullOrEmpty(okContent))
            {
                buttonOk.Content = okContent;
            }
            if (!string.IsNullOrEmpty(okTooltip))
            {
                buttonOk.ToolTip = okTooltip;
            }
            CheckIsValidFileName = checkIsValidFileName;
            return ShowDialog();
        }

        /// <summary>
        /// The reason the value cannot be accepted, or null when it can.
        /// </summary>
        public string Validate(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return Ac.Mui.Localization.GetString("messageEnterValue", "Please enter a value.");
            }
            if (CheckIsValidFileName && value.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return Ac.Mui.Localization.GetString("messageNameContainsInvalidCharacters", "The name contains characters that are not allowed in a file name.");
            }
            if (ReservedNames != null && ReservedNames.Any(x => string.Equals(x?.Trim(), value.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                return Ac.Mui.Localization.GetString("messageNameAlreadyExists", "This name already exists.");
            }
            return null;
        }

        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            var error = Validate(tbValue.Text);
            if (error != null)
            {
                textBlockError.Text = error;
                textBlockError.Visibility = Visibility.Visible;
                return;
            }
            UserValue = tbValue.Text;
            DialogResult = true;
        }
    }
}
