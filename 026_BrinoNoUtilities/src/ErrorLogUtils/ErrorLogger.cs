using System;
using System.Diagnostics;

namespace BrinoNo.Utilities.ErrorLogUtils
{
    public static class ErrorLogger
    {
        /// <summary>
        /// Writes the exception, with its stack, to the trace listeners.
        /// </summary>
        public static void LogError(Exception exc)
        {
            Trace.TraceError(exc?.ToString());
        }
    }
}
