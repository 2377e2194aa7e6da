/*
 * Holds Excel import preferences (a file filter index and a tooltip flag) and stores them as XML
 * in the application data file named by E2RConstants.File_Config. Open reads that file back and
 * SaveConfiguration writes the current instance.
 */
using BrinoNo.Utilities.AppDomainUtils;
using Ac.Mui;
using BrinoNo.Revit.Extentions.Utilities;
using System;
using System.Windows.Forms;

namespace BrinoNo.Revit.Excel2R.Config
{
    public class Config
    {
        public static bool CYREDORInstall = false;

        public int XLSFilter = 1;
        public bool tooltip = true;

        public Config()
        {
            XLSFilter = 1;
            tooltip = true;
        }

        public Config(int filter, bool tip)
        {
            XLSFilter = filter;
            tooltip = tip;
        }

        /// <summary>
        /// Returns null, not a default instance, when reading or casting fails, so callers must
        /// supply their own defaults.
        /// </summary>
        public static Config Open()
        {
            Config config = null;

            try
            {
                config = (Config)ApplicationData.DeserializeXml(typeof(Config), E2RConstants.File_Config);
            }
            catch
            {
                config = null;
            }

            return config;
        }

        /// <summary>
        /// A failed write is reported to the user in a message box and is not rethrown.
        /// </summary>
        public void SaveConfiguration()
        {
            try
            {
                ApplicationData.SerializeXml(this, E2RConstants.File_Config);
            }
            catch (Exception)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("messageErrorFailesToSaveConfig"), MessageBoxIcon.Hand, true, false);
            }
        }
    }


}
