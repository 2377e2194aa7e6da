/*
 * Stores and reads named string settings as data slots on the current AppDomain, so every
 * component loaded into that domain sees the same values. GetValue and SetValue wrap
 * AppDomain.GetData and SetData, turning failures into the default value or a silent no-op, and
 * each typed getter and setter fixes one key. InitAppDomain writes the localization, help, product
 * and subproduct keys that ApplicationData reads to build its paths. The mode checks compare the
 * subproduct keys with fixed strings.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BrinoNo.Utilities.AppDomainUtils
{
    public class ConfigAppDomain
    {
        #region Public Methods

        /// <summary>
        /// Returns the filepath of the Library Path
        /// written by the 4Revit extentions.
        /// </summary>
        /// <returns></returns>
        public static string GetComponentLibaryPathToMetricOrImperial()
        {
            // Reads the key with the Full suffix, which is separate from the one
            // GetComponentLibaryPath reads; returns an empty string when the key is unset.
            return GetValue("PelreLiaRevitBidExtentionsDOC2.LibraryPathFull", "").ToString();
        }

        /// <summary> Sets the path of the Library as given.</summary>
        public static void SetComponentLibaryPath(string path)
        {
            try
            {
                // Stored under the key that GetComponentLibaryPath reads back.
                SetValue("PelreLiaRevitBidExtentionsDOC2.LibraryPath", path);
            }

            catch
            {
            }

        }

        /// <summary> Gets the path of the Library as given.</summary>
        public static string GetComponentLibaryPath()
        {
            return GetValue("PelreLiaRevitBidExtentionsDOC2.LibraryPath", "").ToString();
        }

        /// <summary> Sets the path of the Library as given.</summary>
        public static void SetComponentLibaryPathDomain(string path)
        {
            try
            {
                // Stored under the key that GetComponentLibaryPathDomain reads back.
                SetValue("BrinoNo.Domain.LibraryPath", path);
            }

            catch
            {
            }

        }

        /// <summary> Gets the path of the Library as given.</summary>
        public static string GetComponentLibaryPathDomain()
        {
            try
            {
                return GetValue("BrinoNo.Domain.LibraryPath", "").ToString();
            }

            catch
            {
            }

            return "";
        }

        /// <summary> Gets the path of the Data folder (where libraries for the current domain are located) as given. </summary>
        public static string GetComponentDataFolderPathDomain()
        {
            try
            {
                // Returns an empty string when no data folder has been stored.
                return GetValue("Ac.Domain.DataFolderPath", "").ToString();
            }

            catch
            {
            }

            return "";
        }

        public static void SetValue(string code, string value)
        {
            try
            {
                // AppDomain.SetData replaces any earlier value under the same name. Failures are
                // swallowed, so a setter gives no sign that nothing was stored.
                AppDomain.CurrentDomain.SetData(code, value);
            }

            catch
            {
            }

        }

        public static string GetValue(string code, string defaulValue)
        {
            try
            {
                // A stored object of any type comes back through ToString. Only a missing or null
                // slot gives the default, so a stored empty string is returned as is.
                object oValue = AppDomain.CurrentDomain.GetData(code);
                if (oValue != null)
                    return oValue.ToString();
                else
                    return defaulValue;
            }

            catch
            {
            }

            return defaulValue;
        }

        public static bool IsSmartDocumentation()
        {
            // Documentation mode is recognised when either the subproduct key or the CLT
            // subproduct key holds exactly "DOCUMENTATION"; the comparison is case-sensitive.
            var value = GetValue("ApplicationData_SubProductDOC2", "");
            if (value == "DOCUMENTATION")
                return true;

            var value2 = GetValue("ApplicationData_SubProductDOC2CLT", "");
            if (value2 == "DOCUMENTATION")
                return true;

            return false;
        }
        public static bool IsWoodFramingClt()
        {
            // Needs an exact, case-sensitive "CLT" in the subproduct key; the CLT subproduct key
            // is not checked here.
            var value = GetValue("ApplicationData_SubProductDOC2", "");
            if (value == "CLT")
                return true;

            return false;
        }

        public static bool IsWoodFramingCltOrSmartDocumentation()
        {
            // GetFileName uses this check to switch to the static-folder subproduct key.
            if (IsWoodFramingClt())
                return true;

            if (IsSmartDocumentation())
                return true;

            return false;
        }

        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_ProductDOC2, string ApplicationData_SubProductDOC2, string HelpURL)
        {
            try
            {
                // The product and subproduct values written here drive the ApplicationData paths.
                // Because the active function is reset after HideCancelButton, an exception from
                // that call skips the reset.
                SetValue("PelreLiaRevitBidExtentionsDOC2.LocalizationLanguage", LocalizationLanguage);
                SetValue("PelreLiaRevitBidExtentionsDOC2.HelpURL", HelpURL);
                SetValue("ApplicationData_ProductDOC2", ApplicationData_ProductDOC2);
                SetValue("ApplicationData_SubProductDOC2", ApplicationData_SubProductDOC2);
                Ac.ProgressBar.Progress.HideCancelButton();
                SetValue("PelreLiaRevitBidExtentionsDOC2.ActiveFunction", "");
            }

            catch (Exception Ex)
            {
            }

        }

        public static void InitAppDomain(string LocalizationLanguage, string ApplicationData_ProductDOC2, string ApplicationData_SubProductDOC2, string HelpURL, string ComponentDisplayName)
        {
            // The display name is stored even when the basic setup fails, because that overload
            // swallows its own exceptions.
            InitAppDomain(LocalizationLanguage, ApplicationData_ProductDOC2, ApplicationData_SubProductDOC2, HelpURL);
            SetComponentDisplayName(ComponentDisplayName);
        }

        public static void SetComponentDisplayName(string ComponentDisplayName)
        {
            SetValue("PelreLiaRevitBidExtentionsDOC2.ComponentDisplayName", ComponentDisplayName);
        }

        public static void SetComponentName(string componentName)
        {
            SetValue("PelreLiaRevitBidExtentionsDOC2.ComponentName", componentName);
        }

        public static string GetComponentDisplayName()
        {
            return GetValue("PelreLiaRevitBidExtentionsDOC2.ComponentDisplayName", "").ToString();
        }

        public static void SetActiveFunction(string value)
        {
            SetValue("PelreLiaRevitBidExtentionsDOC2.ActiveFunction", value);
        }

        public static string GetActiveFunction()
        {
            return GetValue("PelreLiaRevitBidExtentionsDOC2.ActiveFunction", "").ToString();
        }

        public static string GetComponentName()
        {
            // Returns a fixed fallback name when no component name is stored.
            return GetValue("PelreLiaRevitBidExtentionsDOC2.ComponentName", "evbevik").ToString();
        }

        public static void SetDisplayVersion(string displayVersion)
        {
            SetValue("PelreLiaRevitBidExtentionsDOC2.DisplayVersion", displayVersion);
        }

        public static string GetDisplayVersion()
        {
            return GetValue("PelreLiaRevitBidExtentionsDOC2.DisplayVersion", "").ToString();
        }

        public static void SetComponentProgramDataForlder(string programDataForlder)
        {
            SetValue("PelreLiaRevitBidExtentionsDOC2.ProgramDataForlder", programDataForlder);
        }

        public static string GetComponentProgramDataForlder()
        {
            return GetValue("PelreLiaRevitBidExtentionsDOC2.ProgramDataForlder", "").ToString();
        }

        public static void ShowHelp()
        {
            try
            {
                // The URL comes from the HelpURL key written by InitAppDomain, and any failure to
                // open it is ignored.
                string strHelpURL = GetHelpUrl();
                if (strHelpURL != null)
                {
                    Ac.Gui.Controls.HttpLinkLauncher.OpenLink(strHelpURL);
                }
            }

            catch (Exception Ex)
            {
            }

        }

        public static string GetHelpUrl(string defaultValue = "")
        {
            string helpUrl = GetValue("PelreLiaRevitBidExtentionsDOC2.HelpURL", defaultValue);
            return helpUrl;
        }

        public static void SetComponentLibraryUnitType(string unitType)
        {
            try
            {
                SetValue("Ac.RevitTRME.Extentions.LibraryUnitType", unitType);
            }

            catch
            {
            }

        }

        public static string GetComponentLibraryUnitType()
        {
            try
            {
                return GetValue("Ac.RevitTRME.Extentions.LibraryUnitType", "");
            }

            catch
            {
            }

            return "";
        }

        public static string GetHelpAdress(Ac.Products.Component component)
        {
            try
            {
                // The cast requires Parameters to be a List of Parameter; anything else throws
                // and, like every other failure here, ends in an empty string. The URL is looked
                // up under the AppGuid parameter's value followed by "HelpUrl", so a value "X"
                // reads the key "XHelpUrl".
                var parameter = ((List<Ac.Products.Parameter>)component.Parameters).Find(x => x.Key == "AppGuid");
                if (parameter != null)
                {
                    if (!string.IsNullOrWhiteSpace(parameter.Value))
                    {
                        string helpUrlForApp = GetValue(parameter.Value + "HelpUrl", "");
                        if (!string.IsNullOrWhiteSpace(helpUrlForApp))
                        {
                            return helpUrlForApp;
                        }
                    }
                }
            }

            catch
            {
            }

            return string.Empty;
        }

        #endregion
        #region Domain for Language handling
        /// <summary>
        /// Slot names shared by the language and vendor-panel setters and getters below.
        /// </summary>
        public static string DesiredLanguageDomainKey = "SmartDockDesiredLanguage";
        public static string SmartDockVendorPanelNameDomainKey = "SmartDockVendorPanelName";
        public static string SmartDockVendorDomainKey = "SmartDockVendorDomainValue";
        public static void SetDesiredLanguage(string twoLetterIsoLanguage)
        {
            // Null, empty or whitespace input is stored as "en", so a later GetDesiredLanguage
            // returns "en" rather than its own default.
            if (string.IsNullOrWhiteSpace(twoLetterIsoLanguage))
            {
                twoLetterIsoLanguage = "en";
            }
            SetValue(DesiredLanguageDomainKey, twoLetterIsoLanguage);
        }
        public static string GetDesiredLanguage(string defaultValue = "en")
        {
            return GetValue(DesiredLanguageDomainKey, defaultValue);
        }
        public static string GetDockVendorDomainValue(string defaultValue)
        {
            // Returns whatever has been stored under the vendor key, or defaultValue when nothing
            // has.
            return GetValue(SmartDockVendorDomainKey, defaultValue);
        }
        public static string GetPanelNameBySmartDock()
        {
            // Falls back to a fixed panel name when nothing is stored.
            return GetValue(SmartDockVendorPanelNameDomainKey, "TOOLS 4 BIM");
        }
        #endregion
    }
}
