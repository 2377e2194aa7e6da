/*
 * Pairs a connection block with additional plate settings and reads common type info from the
 * block's first definition item.
 */
using System.Linq;
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using BrinoNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    public class PlateSettings
    {
        public CustomConnectionBase Block { get; set; }
        /// <summary>
        /// Starts as a new instance, so it is non-null until a caller assigns null.
        /// </summary>
        public PlateAdditionalSettings Settings { get; set; } = new PlateAdditionalSettings();
        public CommonTypeInfoBase GetFirstCommonTypeInfoBase()
        {
            // Any null link, or an empty Items list, yields null instead of throwing.
            return Block?.Definition?.Items?.FirstOrDefault()?.TypeDefinition?.ToCommonTypeInfoBase();
        }
    }
}
