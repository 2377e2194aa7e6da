/*
 * Static list collecting smart-details log items for the whole process; it can be changed but
 * never replaced.
 */
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem
{
    public static class SmartDetailsErrorLoger
    {
        public static List<SmartDetailsErrorLogItem> LogItems { get; } = new List<SmartDetailsErrorLogItem>();
    }
}
