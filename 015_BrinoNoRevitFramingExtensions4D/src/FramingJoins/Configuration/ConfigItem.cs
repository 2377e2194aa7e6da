/*
 * Bundles a count with an axis and a configuration type as one mutable record, set by the
 * constructor and changeable afterwards through its properties.
 */
namespace BrinoNo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    public class ConfigItem
    {
        int _count;
        AxisType _axis;
        ConfigType _configurationType;

        public AxisType Axis { get => _axis; set => _axis = value; }
        public int Count { get => _count; set => _count = value; }
        public ConfigType ConfigurationType { get => _configurationType; set => _configurationType = value; }
        /// <summary>
        /// Stores the arguments exactly as given, with no checks, so a zero or negative count is
        /// kept unchanged.
        /// </summary>
        public ConfigItem(int count, AxisType axis, ConfigType configurationType)
        {
            _count = count;
            _axis = axis;
            _configurationType = configurationType;
        }

    }

}
