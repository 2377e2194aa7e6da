using System;

namespace BrinoNo.CommonControls.DTO
{
    /// <summary>
    /// One configurations folder offered to the user; the selected one is used.
    /// </summary>
    public class ConfigPath
    {
        public string PathText { get; set; }

        public bool IsSelected { get; set; }

        public PathType Type { get; set; }

        public Guid Uid { get; set; } = Guid.NewGuid();
    }
}
