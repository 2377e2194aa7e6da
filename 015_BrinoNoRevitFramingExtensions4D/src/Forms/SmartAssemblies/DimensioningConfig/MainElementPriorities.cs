/*
 * Keeps the main element's faces as an observable list and answers whether a face is dimensioned
 * by searching that list for its name.
 */
using BrinoNo.Revit.WPFStyles.ObservableCollections;
using System.Linq;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// The faces of the main element in the order they are dimensioned.
    /// </summary>
    public class MainElementPriorities
    {
        /// <summary>
        /// nameof gives the same keys that Front(), Side() and Back() search for, so a fresh object
        /// answers true, false, false.
        /// </summary>
        public ObservableCollectionWithItemChangeEvent<ElementFacePriority> Priorities { get; set; } = new ObservableCollectionWithItemChangeEvent<ElementFacePriority>
        {
            new ElementFacePriority { Face = nameof(Front), IsDimensioned = true },
            new ElementFacePriority { Face = nameof(Side) },
            new ElementFacePriority { Face = nameof(Back) }
        };

        public bool Front()
        {
            return IsDimensioned(nameof(Front));
        }

        public bool Side()
        {
            return IsDimensioned(nameof(Side));
        }

        public bool Back()
        {
            return IsDimensioned(nameof(Back));
        }

        private bool IsDimensioned(string face)
        {
            // True if any item with that name is ticked; a face missing from the list gives false,
            // and with duplicate names one ticked copy is enough.
            return Priorities.Any(x => x.Face == face && x.IsDimensioned);
        }
    }
}
