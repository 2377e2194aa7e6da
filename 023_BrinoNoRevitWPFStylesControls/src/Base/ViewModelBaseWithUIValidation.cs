/*
 * Keeps the input errors the view reports, one per property path, and derives HasErrors from their
 * count. Bindings can then disable actions while any input is invalid.
 */
using System.Collections.Generic;

namespace BrinoNo.Revit.WPFStyles.Base
{
    public class ViewModelBaseWithUIValidation : ViewModelBase
    {
        /// <summary>
        /// Current input errors: property path to message.
        /// </summary>
        protected Dictionary<string, string> _uiErrors = new Dictionary<string, string>();

        private bool _hasErrors;
        public bool HasErrors
        {
            get => _hasErrors;
            set => SetProperty(ref _hasErrors, value);
        }

        public virtual void AddUIValidationError(string propertyPath, string errorContent)
        {
            // The indexer replaces an existing message, so reporting the same path twice still
            // counts as one error. Removing a path that is absent changes nothing.
            _uiErrors[propertyPath] = errorContent;
            HasErrors = _uiErrors.Count > 0;
        }

        public virtual void RemoveUIValidationError(string propertyPath)
        {
            _uiErrors.Remove(propertyPath);
            HasErrors = _uiErrors.Count > 0;
        }
    }
}
