using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using BrinoNo.Utilities;
using BrinoNo.Utilities.AppDomainUtils;

namespace BrinoNo.Revit.Extentions.Calculate.Heating
{
    /// <summary>
    /// The radiators inserted under the windows of a model, kept in the application data per
    /// model.
    /// </summary>
    [Serializable]
    public class InsertedRadiatorDataPersistence
    {
        protected Document _document;

        public List<InsertedRadiatorData> Items { get; set; } = new List<InsertedRadiatorData>();

        public static InsertedRadiatorDataPersistence Init(Document document, List<DocumentInfo> linkedDocumentsInformation)
        {
            return Load<InsertedRadiatorDataPersistence>(document);
        }

        protected static T Load<T>(Document document) where T : InsertedRadiatorDataPersistence, new()
        {
            T data = ApplicationData.DeserializeXml(typeof(T), FileName(document)) as T ?? new T();
            data._document = document;
            return data;
        }

        public void Add(FamilyInstance radiator, Element window, string serializedRule)
        {
            Items.RemoveAll(i => i.WindowUid == window.UniqueId);
            Items.Add(new InsertedRadiatorData { RadiatorUid = radiator.UniqueId, WindowUid = window.UniqueId, Rule = serializedRule });
        }

        /// <summary>
        /// The radiator still in the model under the window; null when there is none.
        /// </summary>
        public string GetRadiatorUid(Element window)
        {
            return Items.Find(i => i.WindowUid == window.UniqueId && _document.GetElement(i.RadiatorUid) != null)?.RadiatorUid;
        }

        /// <summary>
        /// Forgets the radiators or windows that are no longer in the model.
        /// </summary>
        public void CorrectRadiatorsPositions()
        {
            Items.RemoveAll(i => _document.GetElement(i.RadiatorUid) == null || _document.GetElement(i.WindowUid) == null);
        }

        public void Serialize(bool showMessage = false)
        {
            ApplicationData.SerializeXml(this, FileName(_document));
        }

        private static string FileName(Document document)
        {
            return "InsertedRadiators-" + StringUtils.PrepareFileName(document.Title) + ".xml";
        }
    }
}
