/*
 * Immutable record of one smart-details problem: the constructor stores its five arguments as they
 * are, with no checks, so element, message, details or exception may be null.
 */
using System;
using Autodesk.Revit.DB;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem
{
    public class SmartDetailsErrorLogItem
    {
        public SmartDetailsErrorLogItem(Element element, string message, SDReportItemType itemType, string details, Exception exception)
        {
            Element = element;
            Message = message;
            ItemType = itemType;
            Details = details;
            Exception = exception;
        }

        public Element Element { get; }

        public string Message { get; }

        public SDReportItemType ItemType { get; }

        public string Details { get; }

        public Exception Exception { get; }
    }
}
