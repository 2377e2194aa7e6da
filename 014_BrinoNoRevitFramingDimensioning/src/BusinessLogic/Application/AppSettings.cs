using System;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Application
{
    /// <summary>
    /// What the dimensioning configuration window remembers between runs.
    /// </summary>
    public class AppSettings
    {
        public string Name { get; set; }

        public Guid LastUsedConfiguration { get; set; }

        public string LastUsedConfigurationName { get; set; }
    }
}
