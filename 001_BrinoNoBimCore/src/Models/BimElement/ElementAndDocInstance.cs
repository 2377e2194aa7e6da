using System;

using Autodesk.Revit.DB;

using BrinoNo.BimCore.Models.Parameters;

namespace BrinoNo.BimCore.Models.BimElement
{
    /// <summary>
    /// An element together with the link instance that shows its document in the host model;
    /// DocInst is null for elements of the host model itself.
    /// </summary>
    public class ElementAndDocInstance : IBimElement
    {
        public ElementAndDocInstance(Element e, Instance docInst = null)
        {
            E = e;
            DocInst = docInst;
        }

        public Instance DocInst { get; set; }

        public Element E { get; set; }

        public Document Doc => E?.Document;

        /// <summary>
        /// Unique within the host model: a linked element is prefixed with its link instance.
        /// </summary>
        public string UGUID => DocInst == null ? E?.UniqueId : DocInst.UniqueId + "/" + E?.UniqueId;

        /// <summary>
        /// Reads the API value of p; a write outside an open transaction runs in a transaction of
        /// its own.
        /// </summary>
        public object this[ParamInfo p]
        {
            get
            {
                if (E == null || p?.ParameterProvider == null)
                    return null;
                return p.ParameterProvider.Provide(E);
            }
            set
            {
                if (E == null || p?.ParameterProvider == null || p.IsReadOnly)
                    return;
                var doc = Doc;
                if (doc == null || doc.IsModifiable)
                {
                    p.ParameterProvider.SetValue(E, value);
                    return;
                }
                using (var t = new Transaction(doc, Ac.Mui.Localization.GetString("messageModifyElementAttributes", "Modify element attributes")))
                {
                    t.Start();
                    if (p.ParameterProvider.SetValue(E, value))
                        t.Commit();
                    else
                        t.RollBack();
                }
            }
        }

        public bool Equals(IBimElement other)
        {
            return other != null && other.UGUID == UGUID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IBimElement);
        }

        public override int GetHashCode()
        {
            return (UGUID ?? string.Empty).GetHashCode();
        }
    }
}
