using System;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortGrids
{
    /// <summary>
    /// Numbering settings of one grid group: A (all grids in creation order), H (horizontal), V
    /// (vertical), D (diagonal) or C (arcs).
    /// </summary>
    [Serializable]
    public class SortGridsSettings
    {
        public string configurationCode;
        public string startMarkValue;
        public bool showDiagonal;
        public bool showArc;
        public bool changeLastSymbol;

        public SortGridsSettings()
        {
        }

        public SortGridsSettings(string configurationCode, string startMarkValue, bool showDiagonal, bool showArc, bool changeLastSymbol)
        {
            this.configurationCode = configurationCode;
            this.startMarkValue = startMarkValue;
            this.showDiagonal = showDiagonal;
            this.showArc = showArc;
            this.changeLastSymbol = changeLastSymbol;
        }
    }
}
