/*
 * WPF multi-value converter that trims the list of spacing-type choices shown to the user.
 * values[0] is the array of enum members, and an optional bool in values[1] allows the "free both
 * ends" option. Lists that hold no spacing types, and any conversion error, give back the input
 * unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.UI_Controls.Stud
{
    public class StudSpacingTypeConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // If values[0] is not a member array, enumMembers is null and Any throws; the
                // catch then returns values[0].
                var enumMembers = values[0] as MultilangEnumerationExtension.EnumerationMember[];
                if (enumMembers.Any(x=> x.Value is Config.SpacingType))
                {
                    bool freeBothEndsVisible = false;
                    if (values.Length>1)
                    {
                        try
                        {
                            // A non-bool second value leaves the option hidden.
                            freeBothEndsVisible = (bool)values[1];
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    return enumMembers.Where(x =>
                    {
                        // When FreeBoth is hidden, this falls back to Start, which the switch
                        // already keeps, so FreeBoth matches nothing and is filtered out.
                        var freeBothEndText = Config.SpacingType.Start;
                        if (freeBothEndsVisible)
                        {
                            freeBothEndText = Config.SpacingType.FreeBoth;
                        }

                        // A member whose value is not a spacing type throws here during ToArray,
                        // and the whole list is returned unfiltered by the catch.
                        var enumValue = (Config.SpacingType)x.Value;
                        if (enumValue == Config.SpacingType.LastCentered ||
                            enumValue == Config.SpacingType.FirstCentered)
                        {
                            return true;
                        }
                        else
                        {
                            switch (enumValue)
                            {
                                case Config.SpacingType.Start:
                                case Config.SpacingType.End:
                                case Config.SpacingType.Both:
                                    return true;
                                default:
                                    // Every other spacing type is dropped. For example, with
                                    // values[1] true FreeBoth is kept, and with it false FreeBoth
                                    // is removed.
                                    return enumValue == freeBothEndText || enumValue == Config.SpacingType.ElementInCenter || enumValue == Config.SpacingType.SpacingInCenter;
                            }
                        }
                    }).ToArray();
                }
                else
                {
                    return enumMembers;
                }
            }
            catch
            {
                return values[0];
            }
        }

        /// <summary>
        /// One-way only; binding back from the target is not supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }

        /// <summary>
        /// Returns this instance so the converter can be written directly as a markup extension in
        /// XAML.
        /// </summary>
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
