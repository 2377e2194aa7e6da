using System;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// The parameters every configuration has: the parameter the mark is written to and the
    /// calculated number of the element within its group.
    /// </summary>
    [Serializable]
    public class SMPredefinedParameters
    {
        public const string SortMarkNumberName = "(Sort Mark Number)";

        public SMParameter ParameterSortMark { get; set; } = new SMParameter("(Result parameter name)", SMParameter.ParameterType.Project, SMParameter.ParameterSource.Instance, SMParameter.ParameterStorageType.String);

        public SMParameter ParameterSortMarkNumber { get; set; } = new SMParameter(SortMarkNumberName, SMParameter.ParameterType.Calculated, SMParameter.ParameterSource.CalculatedParameter, SMParameter.ParameterStorageType.Integer) { Exists = true };
    }
}
