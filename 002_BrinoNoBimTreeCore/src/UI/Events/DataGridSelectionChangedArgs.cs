using System.Collections.Generic;
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;

namespace BrinoNo.BimTreeCore.UI.Events
{
    /// <summary>
    /// The rows and the parameter columns that have at least one selected cell, each once.
    /// </summary>
    public class DataGridSelectionChangedArgs
    {
        public List<BimElementDisplayModel> Elements { get; set; }

        public List<ParamInfo> Parameters { get; set; }
    }
}
