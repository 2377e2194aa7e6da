using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.CommonControls.DTO
{
    /// <summary>
    /// The configuration folders offered to the user, as stored in a path configuration file.
    /// </summary>
    public class ConfigurationPathConfig
    {
        public List<ConfigPath> Paths { get; set; } = new List<ConfigPath>();

        /// <summary>
        /// The selected folder; null when none is selected.
        /// </summary>
        public string GetPath()
        {
            return Paths.FirstOrDefault(x => x.IsSelected)?.PathText;
        }
    }
}
