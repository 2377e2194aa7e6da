/*
 * Copies an ElementMeasureRule's values into bindable fields and checks Name and Offset each time
 * either is set. Failures are reported per property through INotifyDataErrorInfo. The constructor
 * loads the copy through RejectChanges, so a model whose stored values break the rules starts with
 * errors. AcceptChanges writes the copy back and creates CutsSettings on the model when it has
 * none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using BrinoNo.Revit.WPFStyles.Base;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// The settings of a dimensioning configuration while they are edited: the configuration
    /// changes only when the edits are accepted, and rejecting them restores its values. A name
    /// is needed and the offset may not be negative.
    /// </summary>
    public class ConfigurationSettingsWrapper : BindableBase, INotifyDataErrorInfo
    {
        /// <summary>
        /// The rule being edited; only AcceptChanges writes to it.
        /// </summary>
        private readonly ElementMeasureRule _model;
        /// <summary>
        /// Holds one message per property name. An entry exists only while that property is
        /// invalid, and HasErrors counts the entries.
        /// </summary>
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();
        private string _name;
        private double _offset;
        private bool _measureHorizontal;
        private bool _measureVertical;
        private bool _measureCutFaces;

        public ConfigurationSettingsWrapper(ElementMeasureRule model)
        {
            _model = model;
            // Going through the property setters also runs Validate, so _errors is filled before
            // anything reads HasErrors.
            RejectChanges();
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Validate checks both rules on every set, so changing Name also refreshes the error shown
        /// for Offset.
        /// </summary>
        public string Name { get => _name; set { SetProperty(ref _name, value); Validate(); } }

        public double Offset { get => _offset; set { SetProperty(ref _offset, value); Validate(); } }

        public bool MeasureHorizontal { get => _measureHorizontal; set => SetProperty(ref _measureHorizontal, value); }

        public bool MeasureVertical { get => _measureVertical; set => SetProperty(ref _measureVertical, value); }

        public bool MeasureCutFaces { get => _measureCutFaces; set => SetProperty(ref _measureCutFaces, value); }

        public bool HasErrors => _errors.Count > 0;

        public bool IsValid => !HasErrors;

        public IEnumerable GetErrors(string propertyName)
        {
            // A null property name asks for errors of the whole object; this wrapper keeps none of
            // those, so the answer is empty.
            return propertyName != null && _errors.TryGetValue(propertyName, out string error) ? new[] { error } : Enumerable.Empty<string>();
        }

        public void AcceptChanges()
        {
            _model.Name = Name;
            _model.Offset = Offset;
            _model.MeasureHorizontal = MeasureHorizontal;
            _model.MeasureVertical = MeasureVertical;
            // Created when missing, because the next line would otherwise throw on a null
            // CutsSettings.
            _model.CutsSettings = _model.CutsSettings ?? new CutsSettings();
            _model.CutsSettings.MeasureCutFaces = MeasureCutFaces;
        }

        public void RejectChanges()
        {
            Name = _model.Name;
            Offset = _model.Offset;
            MeasureHorizontal = _model.MeasureHorizontal;
            MeasureVertical = _model.MeasureVertical;
            // A model without CutsSettings shows cut faces as not measured.
            MeasureCutFaces = _model.CutsSettings?.MeasureCutFaces ?? false;
        }

        private void Validate()
        {
            SetError(nameof(Name), string.IsNullOrWhiteSpace(Name) ? Ac.Mui.Localization.GetString("messageEnterValue", "Please enter a value.") : null);
            // Zero passes; an offset of -0.5 gets the message.
            SetError(nameof(Offset), Offset < 0 ? Ac.Mui.Localization.GetString("messageValueMustNotBeNegative", "The value must not be negative.") : null);
        }

        private void SetError(string propertyName, string error)
        {
            bool had = _errors.ContainsKey(propertyName);
            if (error == null) _errors.Remove(propertyName);
            else _errors[propertyName] = error;
            // The event fires when an error is added, replaced or cleared. Setting a valid Name
            // twice raises nothing, because there was no error before and there is none after.
            if (had || error != null)
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }
    }
}
