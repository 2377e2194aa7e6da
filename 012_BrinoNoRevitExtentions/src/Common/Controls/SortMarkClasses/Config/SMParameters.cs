/*
 * A List of SMParameter whose IfNotContains methods skip nulls and repeated FullGuids; plain List
 * methods such as Add still let repeats in.
 */
using System;
using System.Collections.Generic;

namespace BrinoNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// A list of sort-mark parameters that holds each parameter (by FullGuid) once.
    /// </summary>
    [Serializable]
    public class SMParameters : List<SMParameter>
    {
        public SMParameters()
        {
        }

        public SMParameters(IEnumerable<SMParameter> parameters)
        {
            AddRangeIfNotContains(parameters);
        }

        /// <summary>
        /// Returns the first parameter with that FullGuid, or null when none matches.
        /// </summary>
        public SMParameter Find(string fullGuid) => Find(x => x.FullGuid == fullGuid);

        public bool AddIfNotContains(SMParameter parameter)
        {
            // Returns false for a null parameter or a FullGuid already present, so the first one
            // added wins.
            if (parameter == null || Exists(x => x.FullGuid == parameter.FullGuid))
                return false;
            Add(parameter);
            return true;
        }

        public void AddRangeIfNotContains(IEnumerable<SMParameter> parameters)
        {
            if (parameters == null)
                return;
            foreach (SMParameter parameter in parameters)
                AddIfNotContains(parameter);
        }
    }
}
