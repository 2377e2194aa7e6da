/*
 * Builds a manager for deleted vertical opening elements; C# selects the overload from the opening
 * argument's compile-time type, and both overloads return the shared interface.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    public class DeletedVerticalOpeningElementsManagerFactory
    {
        public static IDeletedVerticalOpeningElementsManager Create(WallFramingManager frameManager, FrameOpening fOpening)
        {
            return new DeletedVerticalOpeningElementsManager(frameManager, fOpening);
        }

        /// <summary>
        /// A JoinedFrameOpening argument gets the joined-opening manager variant instead of the
        /// plain one.
        /// </summary>
        public static IDeletedVerticalOpeningElementsManager Create(WallFramingManager frameManager, JoinedFrameOpening jOpening)
        {
            return new DeletedVerticalJoinedOpeningElementsManager(frameManager, jOpening);
        }
    }
}
