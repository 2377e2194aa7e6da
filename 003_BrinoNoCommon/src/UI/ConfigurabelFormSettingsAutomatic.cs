using BrinoNo.Utilities.AppDomainUtils;
using System;
using System.Windows.Forms;

namespace BrinoNo.Common.UI
{
    /// <summary>
    /// Keeps a WinForms form's place and size in an XML file of the tool's application data
    /// folder: read back when the form is bound and written when it closes.
    /// </summary>
    public static class ConfigurabelFormSettingsAutomatic
    {
        public static void BindFormSettingsToFile(Form form, string fileName)
        {
            if (form == null || string.IsNullOrWhiteSpace(fileName))
            {
                return;
            }

            WindowSettings settings = null;
            try
            {
                settings = ApplicationData.DeserializeXml(typeof(WindowSettings), fileName) as WindowSettings;
            }
            catch (Exception)
            {
            }

            if (settings != null)
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new System.Drawing.Point((int)settings.Left, (int)settings.Top);
                if (settings.Width > 0 && settings.Height > 0)
                {
                    form.Size = new System.Drawing.Size((int)settings.Width, (int)settings.Height);
                }
                if (settings.Maximized)
                {
                    form.WindowState = FormWindowState.Maximized;
                }
            }

            form.FormClosed += (s, e) =>
            {
                var bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
                try
                {
                    ApplicationData.SerializeXml(new WindowSettings
                    {
                        Left = bounds.Left,
                        Top = bounds.Top,
                        Width = bounds.Width,
                        Height = bounds.Height,
                        Maximized = form.WindowState == FormWindowState.Maximized
                    }, fileName);
                }
                catch (Exception)
                {
                }
            };
        }
    }
}
