/*
 * Renames a Revit view to a prefix plus a name, optionally retrying with numbered variants. It
 * reports failure by returning false and, unless suppressed, logging a localized warning that
 * names the view and the requested name.
 */
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{

    public class ViewConfigItem
    {
        /// <summary>
        /// Returns true when the final name equals the prefix plus the name. Any exception thrown
        /// by the non-retry path or by the name check lands in the outer catch.
        /// </summary>
        public bool SetViewName(View view, string name, string viewNamePrefix = "", bool tryToSetOtherNameIfFailedToSetPassedOne = false, bool addErrorsToLog = true)
        {
            try
            {
                if (view != null && !string.IsNullOrWhiteSpace(viewNamePrefix + name))
                {
                    if (tryToSetOtherNameIfFailedToSetPassedOne)
                    {
                        string nameToSet = name;
                        // Makes five attempts in all: with prefix "A-" and name "Plan" it tries
                        // "A-Plan", then "A-Plan1" through "A-Plan4". An exception moves on to the
                        // next variant, and success leaves the loop.
                        for (int i = 1; i <= 5; i++)
                        {
                            try
                            {
                                view.SetViewName(viewNamePrefix + nameToSet);
                                break;
                            }
                            catch
                            {
                                nameToSet = name + i.ToString();
                            }
                        }
                    }
                    else
                    {
                        view.SetViewName(viewNamePrefix + name);
                    }

                    // The check compares against the original name, so a view that took a numbered
                    // variant still returns false here.
                    if (view.GetViewName() != viewNamePrefix + name)
                    {
                        if (addErrorsToLog)
                        {
                            AssemblyErrorLoger.Log(ReportItemType.SettingAssemblyViewNameFailed, view,
                                string.Format(Resources.ML.SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnSettingAssemblyViewNameFailed),
                                                        viewNamePrefix + name));
                        }
                        return false;
                    }
                }
            }
            catch
            {
                // Writes the same log entry as the mismatch branch.
                if (addErrorsToLog)
                {
                    AssemblyErrorLoger.Log(ReportItemType.SettingAssemblyViewNameFailed, view,
                        string.Format(Resources.ML.SmartAssembliesML.GetString(Resources.ML.SmartAssemblies.warnSettingAssemblyViewNameFailed),
                                                viewNamePrefix + name));
                }
                return false;
            }

            // Reached when the view is null or the combined name is blank. Both of these
            // return true.
            return true;
        }
    }

}
