using System.Collections.Generic;

namespace BrinoNo.Revit.SmartDimensions.Core
{
    /// <summary>
    /// All stored presets and the name of the default one.
    /// </summary>
    public class SerealizactionMasterObject
    {
        public List<SerealizationHellper> allTables;
        public string defaultTableName;

        public SerealizactionMasterObject()
        {
        }

        public SerealizactionMasterObject(bool createList)
        {
            if (createList)
            {
                allTables = new List<SerealizationHellper>();
            }
        }
    }
}
