/*
 * Display model for an IBimElement with an id and name, plus a string-keyed dictionary of
 * parameter values.
 */
using System.Collections.Generic;
using BrinoNo.BimCore.Models.BimElement;
using BrinoNo.Common.Model;

namespace BrinoNo.BimTreeCore.ViewModels.ModelPropertiesViewModels
{
    public class BimElementDisplayModel : DisplayModel<IBimElement>
    {
        private Dictionary<string, object> _parameterValues = new Dictionary<string, object>();

        public Dictionary<string, object> ParameterValues
        {
            get => _parameterValues;
            // Only replacing the whole dictionary goes through SetProperty; adding or changing
            // entries in the existing dictionary does not call this setter.
            set => SetProperty(ref _parameterValues, value, nameof(ParameterValues));
        }

        public BimElementDisplayModel(string id, string name, IBimElement value) : base(id, name, value)
        {
        }
    }
}
