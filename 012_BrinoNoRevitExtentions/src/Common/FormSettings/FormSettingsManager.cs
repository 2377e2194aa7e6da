/*
 * Keeps form bounds as an XML list of FormData entries, one per form type, keyed by the type's
 * full name. Loading reads the whole list and applies the matching entry. Saving reads the list,
 * swaps in the form's current entry and writes the whole list back. Read and write errors are
 * swallowed, so a missing or unreadable file just means no saved bounds, and a failed save is lost
 * without notice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Extentions.Common.FormSettings
{
    /// <summary>
    /// Remembers the size and place of each tool form (by its type) in application data.
    /// </summary>
    public static class FormSettingsManager
    {
        public const string FileName = "FormSettings.xml";

        public class FormData
        {
            public string Name;
            public int Left;
            public int Top;
            public int Width;
            public int Height;
        }

        public static void LoadFormData(Form form)
        {
            LoadFormData(form, FileName);
        }

        public static void LoadFormData(Form form, string fileName)
        {
            // All forms of the same class share one entry, since the key is the class's full name.
            FormData data = Read(fileName).FirstOrDefault(d => d.Name == Key(form));
            // A zero or negative size marks an unusable entry, and the form keeps its own
            // placement.
            if (data == null || data.Width <= 0 || data.Height <= 0)
                return;
            // Manual is needed so that showing the form does not move it away from the restored
            // Left and Top.
            form.StartPosition = FormStartPosition.Manual;
            // The size never drops below MinimumSize: a saved width of 200 with a minimum of 300
            // opens at 300. The position is not checked against the screens.
            form.Bounds = new Rectangle(data.Left, data.Top, Math.Max(data.Width, form.MinimumSize.Width), Math.Max(data.Height, form.MinimumSize.Height));
        }

        public static void SaveFormData(Form form)
        {
            SaveFormData(form, FileName);
        }

        public static void SaveFormData(Form form, string fileName)
        {
            // Maximized or minimized bounds are not stored, so the last normal bounds stay in the
            // file.
            if (form.WindowState != FormWindowState.Normal)
                return;
            List<FormData> all = Read(fileName);
            // Removing before adding keeps exactly one entry per form type.
            all.RemoveAll(d => d.Name == Key(form));
            all.Add(new FormData { Name = Key(form), Left = form.Left, Top = form.Top, Width = form.Width, Height = form.Height });
            try
            {
                ApplicationData.SerializeXml(all, fileName);
            }
            catch (Exception)
            {
            }
        }

        private static List<FormData> Read(string fileName)
        {
            try
            {
                return ApplicationData.DeserializeXml(typeof(List<FormData>), fileName) as List<FormData> ?? new List<FormData>();
            }
            catch (Exception)
            {
                return new List<FormData>();
            }
        }

        private static string Key(Form form) => form.GetType().FullName;
    }
}
