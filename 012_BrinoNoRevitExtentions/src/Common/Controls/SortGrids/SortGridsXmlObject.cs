/*
 * Holds the saved grid sorting state: a list of settings keyed by group code, the chosen groups as
 * one text and the automatic flag. Add keeps at most one entry per code, and GetSelectedSettings
 * turns the saved text back into codes that still have settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// The saved grid sorting settings: one entry per group code, the groups chosen last time
    /// (comma separated) and whether grids are renumbered automatically when they change.
    /// </summary>
    [Serializable]
    public class SortGridsXmlObject
    {
        public SortGridsSettingsList settings = new SortGridsSettingsList();
        public string previouslySelectedSettings = "A";
        public bool automaticallySortGrids;

        /// <summary>
        /// Replaces any earlier settings of the same code and stamps the code onto the given
        /// object, so the indexer below finds exactly one entry.
        /// </summary>
        public void Add(string configurationCode, SortGridsSettings gridSettings)
        {
            settings.RemoveAll(x => x.configurationCode == configurationCode);
            gridSettings.configurationCode = configurationCode;
            settings.Add(gridSettings);
        }

        public List<string> GetSelectedSettings()
        {
            // Accepts commas, semicolons or spaces as separators; for example "A, H;X" gives A and
            // H when there are no settings for X.
            return (previouslySelectedSettings ?? "")
                .Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(x => settings.Any(s => s.configurationCode == x))
                .ToList();
        }
    }

    [Serializable]
    public class SortGridsSettingsList : List<SortGridsSettings>
    {
        /// <summary>
        /// Unlike Find, a code without settings throws KeyNotFoundException instead of returning
        /// null.
        /// </summary>
        public SortGridsSettings this[string configurationCode]
        {
            get
            {
                SortGridsSettings found = Find(x => x.configurationCode == configurationCode);
                if (found == null)
                    throw new KeyNotFoundException("No grid sorting settings for '" + configurationCode + "'.");
                return found;
            }
        }
    }
}
