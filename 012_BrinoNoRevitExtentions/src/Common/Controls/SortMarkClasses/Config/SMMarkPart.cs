using System;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// One piece of a mark: the value of a parameter between a prefix and a suffix. A number part
    /// can be written as letters counted from StartNr (1 = A).
    /// </summary>
    [Serializable]
    public class SMMarkPart
    {
        public SMMarkPart()
        {
        }

        public SMMarkPart(SMParameter parameter, string prefix = "", string suffix = "")
        {
            Parameter = parameter;
            Prefix = prefix;
            Suffix = suffix;
        }

        public SMParameter Parameter { get; set; }

        public string Prefix { get; set; } = string.Empty;

        public string Suffix { get; set; } = string.Empty;

        public bool AsLetters { get; set; }

        public int StartNr { get; set; } = 1;

        public bool LineBreak { get; set; }
    }
}
