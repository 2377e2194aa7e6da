using System;

namespace BrinoNo.Revit.Extentions.Calculate.Heating
{
    /// <summary>
    /// A radiator inserted under a window, with the insert rule it was placed by.
    /// </summary>
    [Serializable]
    public class InsertedRadiatorData
    {
        public string RadiatorUid { get; set; }
        public string WindowUid { get; set; }
        public string Rule { get; set; }
    }
}
