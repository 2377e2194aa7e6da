/*
 * Per-column value converter bound to the row object itself: Convert reads the row element's value
 * for Param, converts it for display and caches it in the row's ParameterValues under Param.Guid,
 * the key the column sort paths use. The converter keeps the last row it converted in BimElement,
 * and ConvertBack and ComboboxSelectionChanged write to that row. So Convert must have run first;
 * otherwise BimElement is null and the write is swallowed by a catch. For enum columns the
 * selection handler does the writing and ConvertBack only flags family common parameters.
 */
using BrinoNo.BimCore.Models.Parameters;
using BrinoNo.BimCore.ExtensionMethods;
using BrinoNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using BrinoNo.Common.Excecutors.Interfaces;
using BrinoNo.Common.ValueProviders.Interfaces;
using BrinoNo.ElementExtentions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using BrinoNo.Revit.Extentions;
using System.Collections.Generic;
namespace BrinoNo.BimTreeCore.Converters
{
    public class ParamInfoConverter : MarkupExtension, IValueConverter
    {
        private IExecutor<Action> _taskExecutor;
        private DocumentContainer _docH;
        public ParamInfo Param { get; set; }
        public BimElementDisplayModel BimElement
        { 
            get; set;
        }
        public bool IsEnumConverter { get; set; }
        public ParamInfoConverter(DocumentContainer docH, IExecutor<Action> taskExecutor)
        {
            _taskExecutor = taskExecutor;
            _docH = docH;
        }

        public object Convert(object value,
            Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            try
            {
                // UnsetValue arrives while a binding is not yet resolved; it and any
                // non-display-model value return null.
                if (value != null && value != System.Windows.DependencyProperty.UnsetValue && value is BimElementDisplayModel)
                {
                    BimElement = value as BimElementDisplayModel;

                    // Only elements for which the parameter provider yields something get a value.
                    // A null Param throws here, and the catch returns null.
                    if (BimElement != null
                        && Param.ParameterProvider.ParameterProvider.Provide(BimElement.AsElementAndDocInstance()?.E) != null)
                    {
                        object propVlue1 = BimElement.AsElementAndDocInstance()?[Param];
                        object ddd = Param.ValueConverterFromApi.Convert(propVlue1, true);
                        // The cache dictionary is created lazily on the first converted value for
                        // a row.
                        if (BimElement.ParameterValues==null)
                            BimElement.ParameterValues = new Dictionary<string, object>();
                        // Add-or-overwrite keeps exactly one cached entry per Param.Guid, so
                        // re-converting a row replaces its sort value.
                        if(!BimElement.ParameterValues.ContainsKey(Param.Guid))
                        {
                            BimElement.ParameterValues.Add(Param.Guid, ddd);
                        }
                        else
                        {
                            BimElement.ParameterValues[Param.Guid] = ddd;
                        }
                        return ddd;
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public object ConvertBack(object value,
            Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            try
            {
                // Enum columns skip this write because ComboboxSelectionChanged already writes the
                // selected value.
                if (!IsEnumConverter)
                {
                    try
                    {
                        if (BimElement != null && Param != null)
                        {
                            if (_taskExecutor != null)
                            {
                                BimElement.AsElementAndDocInstance()[Param] = Param?.ValueConverterToApi?.Convert(value, true);
                            }
                            else
                            {
                                BimElement.AsElementAndDocInstance()[Param] = Param?.ValueConverterToApi?.Convert(value, true);
                            }

                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Runs for enum and non-enum columns alike; a null Param or BimElement throws and
                // is swallowed.
                if(Param.IsFamilyCommonParameter())
                    BimElement.ValueChanged = true;
            }
            catch (Exception)
            {
            }
            // Returning the row itself keeps the binding source, bound with path ".", unchanged.
            return BimElement;
        }
        /// <summary>
        /// Handles every ComboBox of the column and writes the newly chosen enum value, as an int,
        /// to the element and to the cache.
        /// </summary>
        public void ComboboxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A selection with nothing removed, such as the first one set by the binding, is
                // ignored, so loading a row writes nothing.
                if(e.RemovedItems?.Count > 0)
                {
                    // Items are boxed enum values; unboxing them to int works for int-based enums.
                    // Clearing the selection leaves AddedItems empty, and the catch swallows the
                    // index error.
                    var newValue = (int)e.AddedItems[0];
                    var preValue = (int)e.RemovedItems[0];
                    if(newValue != preValue)
                    {
                        if (_taskExecutor != null)
                        {
                            BimElement.AsElementAndDocInstance()[Param] = newValue;
                            // Assumes Convert already created ParameterValues for this row; if
                            // not, the null access is swallowed.
                            if (!BimElement.ParameterValues.ContainsKey(Param.Guid))
                                BimElement.ParameterValues.Add(Param.Guid, newValue);
                            else
                                BimElement.ParameterValues[Param.Guid] = newValue;
                        }
                        else
                        {
                            BimElement.AsElementAndDocInstance()[Param] = newValue;
                            if (!BimElement.ParameterValues.ContainsKey(Param.Guid))
                                BimElement.ParameterValues.Add(Param.Guid, newValue);
                            else
                                BimElement.ParameterValues[Param.Guid] = newValue;
                        }
                        if (Param.IsFamilyCommonParameter())
                            BimElement.ValueChanged = true;
                    }

                }


            }
            catch (Exception)
            {

            }

        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
