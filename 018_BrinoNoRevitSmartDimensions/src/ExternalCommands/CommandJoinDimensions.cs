/*
 * Joins dimensions taken from the current selection, or from two picks when fewer than two are
 * selected. Only dimensions parallel to the first are kept. Their references are merged into one
 * new dimension on the first one's line, and the old dimensions are deleted in the same
 * transaction. IsParallel accepts direction vectors pointing either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.SmartDimensions.Common;
using BrinoNo.Revit.SmartDimensions.Common.Filters;

namespace BrinoNo.Revit.SmartDimensions.ExternalCommands
{
    /// <summary>
    /// Joins parallel dimension strings into one: the new string lies on the first dimension's
    /// line, takes its type and every distinct reference of the joined ones, which are deleted.
    /// </summary>
    class CommandJoinDimensions
    {
        /// <summary>
        /// Two or more selected dimensions are joined; otherwise the user picks the first
        /// dimension and then the parallel ones to join it with.
        /// </summary>
        public static Result JoinDimensions(UIApplication uiApp, ref string message, ElementSet elements)
        {
            List<Dimension> dimensions = SelectionUtilsSmartDimension.GetUserSelectedDimensions(uiApp);

            if (dimensions.Count < 2)
            {
                // With one dimension selected, that one is the first; with none, the user picks
                // it, and a null result gives Cancelled.
                Dimension first = dimensions.FirstOrDefault() ?? SelectionUtilsSmartDimension.PromptUserToSelectDimension(uiApp);
                if (first == null)
                {
                    return Result.Cancelled;
                }
                dimensions = new List<Dimension> { first };
                dimensions.AddRange(PromptUserToSelectParallelDimensions(uiApp, first));
            }

            Dimension master = dimensions[0];
            XYZ direction = Utils.GetDimensionDirectionVec(master);
            // A selection can mix directions, so dimensions that are not parallel are dropped here
            // even after the filtered pick.
            List<Dimension> toJoin = dimensions.Where(d => d.Id != master.Id && IsParallel(Utils.GetDimensionDirectionVec(d), direction)).ToList();

            // This is reached when the second pick is cancelled or empty, or when nothing selected
            // is parallel to the first.
            if (toJoin.Count == 0)
            {
                message = Localization.GetString("messagePickAnotherDimension");
                return Result.Cancelled;
            }

            return Join(uiApp.ActiveUIDocument.Document, master, toJoin, ref message);
        }

        private static IEnumerable<Dimension> PromptUserToSelectParallelDimensions(UIApplication uiApp, Dimension first)
        {
            var filter = new DimensionLineSelectionFilter(Utils.GetDimensionDirectionVec(first));
            try
            {
                IList<Reference> picked = uiApp.ActiveUIDocument.Selection.PickObjects(ObjectType.Element, filter, Localization.GetString("messagePickAnotherDimension"));
                // Picking the first dimension again is ignored, so it is never joined with itself.
                return picked.Select(r => uiApp.ActiveUIDocument.Document.GetElement(r) as Dimension)
                    .Where(d => d != null && d.Id != first.Id).ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Escape during the pick lands here, and the empty result makes the caller report
                // the pick-another message.
                return new List<Dimension>();
            }
        }

        private static Result Join(Document doc, Dimension master, List<Dimension> toJoin, ref string message)
        {
            var references = new ReferenceArray();
            // References are deduplicated by their stable string. Example: chains with references
            // A,B and B,C give A,B,C.
            var stableNames = new HashSet<string>();
            foreach (Dimension dimension in new[] { master }.Concat(toJoin))
            {
                foreach (Reference reference in dimension.References)
                {
                    if (stableNames.Add(reference.ConvertToStableRepresentation(doc)))
                    {
                        references.Append(reference);
                    }
                }
            }

            Line line = master.Curve as Line;
            // A dimension without an owning view falls back to the active view.
            View view = master.View ?? doc.ActiveView;
            DimensionType dimensionType = master.DimensionType;

            using (Transaction transaction = new Transaction(doc, Localization.GetString("commandJoinDimensions")))
            {
                transaction.Start();
                try
                {
                    // If creation or deletion throws, both are rolled back, so the original
                    // dimensions are kept and the exception text is returned.
                    doc.Create.NewDimension(view, line, references, dimensionType);
                    doc.Delete(new[] { master }.Concat(toJoin).Select(d => d.Id).ToList());
                    transaction.Commit();
                }
                catch (Exception e)
                {
                    transaction.RollBack();
                    message = e.Message;
                    return Result.Failed;
                }
            }
            return Result.Succeeded;
        }

        private static bool IsParallel(XYZ first, XYZ second)
        {
            // Opposite vectors also count, since a dimension measured the other way round is still
            // parallel.
            return first.IsAlmostEqualTo(second, 1.0e-6) || first.IsAlmostEqualTo(second.Negate(), 1.0e-6);
        }
    }
}
