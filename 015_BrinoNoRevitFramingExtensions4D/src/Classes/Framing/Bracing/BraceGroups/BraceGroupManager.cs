/*
 * Holds a list of brace groups and optional settings, and merges the beam family instances of all
 * groups in a Revit document into one list.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroupManager
    {
        private BraceGroupSettings _settings;
        /// <summary>
        /// Starts empty, but the Groups setter can replace it with null, which GetAllBeams checks.
        /// </summary>
        List<BraceGroup> _groups = new List<BraceGroup>();

        public BraceGroupManager()
        {
        }

        public BraceGroupManager(BraceGroupSettings settings)
        {
            _settings = settings;
        }

        public List<BraceGroup> Groups
        {
            get { return _groups; }
            set { _groups = value; }
        }

        public BraceGroupSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FamilyInstance> list = new List<FamilyInstance>();

            // Any exception is swallowed, so the caller silently gets only the beams gathered
            // before the failure.
            try
            {
                if (Groups != null)
                {
                    foreach (var item in Groups)
                    {
                        list.AddRange(item.GetAllBeams(doc));
                    }
                }
            }
            catch { }

            return list;
        }
    }
}
