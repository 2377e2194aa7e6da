using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;

namespace BrinoNo.Revit.Extentions.Calculate.Heating
{
    /// <summary>
    /// The inserted radiators of a model, read with the entries of removed elements dropped when
    /// asked.
    /// </summary>
    [Serializable]
    public class InsertedRadiatorDataPersistence2 : InsertedRadiatorDataPersistence
    {
        public static InsertedRadiatorDataPersistence2 Init(Document document, List<DocumentInfo> linkedDocumentsInformation, bool correctPositions)
        {
            InsertedRadiatorDataPersistence2 data = Load<InsertedRadiatorDataPersistence2>(document);
            if (correctPositions)
            {
                data.CorrectRadiatorsPositions();
            }
            return data;
        }
    }
}
