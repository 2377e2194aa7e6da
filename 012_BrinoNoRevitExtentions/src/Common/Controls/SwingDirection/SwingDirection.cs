using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementUtils;

namespace BrinoNo.Revit.Extentions.Common.Controls.SwingDirection
{
    /// <summary>
    /// Writes into a text parameter of family instances which way they swing, or whether they are
    /// mirrored. The caller provides the transaction.
    /// </summary>
    public static class SwingDirection
    {
        /// <summary>
        /// Without elements, every instance of the category is written; afterwards elements holds
        /// the instances whose parameter was set. With flipMirrored the mirrored state is written
        /// with the two captions, otherwise the swing: "Right" when one of hand and facing is
        /// flipped, else "Left". False when no instance was written.
        /// </summary>
        public static bool Write(Document doc, Category category, string parameterName, ref List<Element> elements,
            string notFlippedCaption, string flippedCaption, bool flipMirrored, string transactionName)
        {
            List<Element> candidates = elements ?? CollectorUtils.GetElementsOfCategory(doc, category);
            var written = new List<Element>();
            foreach (FamilyInstance instance in candidates.OfType<FamilyInstance>())
            {
                Parameter parameter = instance.LookupParameter(parameterName);
                if (parameter == null || parameter.IsReadOnly || parameter.StorageType != StorageType.String)
                    continue;
                string text = flipMirrored
                    ? (instance.Mirrored ? flippedCaption : notFlippedCaption)
                    : (instance.HandFlipped != instance.FacingFlipped
                        ? Ac.Mui.Localization.GetString("globalCaptionRight", "Right")
                        : Ac.Mui.Localization.GetString("globalCaptionLeft", "Left"));
                if (parameter.Set(text))
                    written.Add(instance);
            }
            elements = written;
            return written.Count > 0;
        }
    }
}
