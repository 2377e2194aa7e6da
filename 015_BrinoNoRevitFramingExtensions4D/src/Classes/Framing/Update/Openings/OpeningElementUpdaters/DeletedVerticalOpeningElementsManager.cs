/*
 * Two holders share one empty interface, so callers can keep either behind it. Each takes a frame
 * manager and an opening when it is built and exposes both read-only: one holds a single
 * FrameOpening, the other a JoinedFrameOpening.
 */
using BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// Handles the upright members of an opening that the user deleted.
    /// </summary>
    public interface IDeletedVerticalOpeningElementsManager
    {
    }

    public class DeletedVerticalOpeningElementsManager : IDeletedVerticalOpeningElementsManager
    {
        /// <summary>
        /// Both arguments are stored as given, with no null check. Neither property can be changed
        /// afterwards.
        /// </summary>
        public DeletedVerticalOpeningElementsManager(WallFramingManager frameManager, FrameOpening opening)
        {
            FrameManager = frameManager;
            Opening = opening;
        }

        public WallFramingManager FrameManager { get; }

        public FrameOpening Opening { get; }
    }

    /// <summary>
    /// As DeletedVerticalOpeningElementsManager, for openings framed together.
    /// </summary>
    public class DeletedVerticalJoinedOpeningElementsManager : IDeletedVerticalOpeningElementsManager
    {
        /// <summary>
        /// Stores its arguments the same way as the single-opening holder; only the opening's type
        /// differs.
        /// </summary>
        public DeletedVerticalJoinedOpeningElementsManager(WallFramingManager frameManager, JoinedFrameOpening opening)
        {
            FrameManager = frameManager;
            Opening = opening;
        }

        public WallFramingManager FrameManager { get; }

        public JoinedFrameOpening Opening { get; }
    }
}
