/*
 * Stores a view tag's integer id, unique id and name in an XML-serializable form. The integer
 * TagID is what is persisted, and TagId is rebuilt from it on each read. Setting TagId refreshes
 * the unique id and name from the document held by SetDoc, so SetDoc must be called first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using BrinoNo.ElementUtils;
using System.Xml.Serialization;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    public class ViewTagInstance
    {
        private string _tagUid;
        public string TagName
        {
            get => _tagName;
            set { _tagName = value; }
        }

        /// <summary>
        /// An unset tag yields an ElementId built from -1.
        /// </summary>
        [XmlIgnore]
        public ElementId TagId
        {
            get { return new ElementId(TagID); }
            set
            {
                // A null value is ignored and leaves the stored id unchanged.
                if (value != null)
                {
                    TagID = value.IntegerValue;
                    UpdateTypeInfo(_doc);
                }
            }
        }

        private int _tagID = -1;

        public int TagID
        {
            get => _tagID;
            set => _tagID = value;
        }

        public string TagUID
        {
            get => _tagUid;
            set => _tagUid = value;
        }

        private string _tagName;
        private Document _doc;



        public ViewTagInstance()
        {


        }

        public ViewTagInstance(Element tag)
        {
            // A null tag or a failed read is swallowed, so TagID can stay -1 and TagUID can stay
            // null.
            try
            {

                TagID = tag.Id.IntegerValue;
                TagUID = tag.UniqueId;

            }
            catch { }
        }

        public void UpdateTypeInfo(Document doc)
        {
            try
            {
                var elem = CollectorUtils.GetElement(doc, TagId);
                // If no element is found, the stored unique id and name keep their old values.
                if (elem != null)
                {
                    TagUID = elem.UniqueId;
                    TagName = elem.Name;
                }


            }
            catch { }
        }


        /// <summary>
        /// The TagId setter passes this document to UpdateTypeInfo.
        /// </summary>
        public void SetDoc(Document doc)
        {
            _doc = doc;
        }

        
       
    }

}
