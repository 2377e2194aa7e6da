/*
 * Replaces the dimensions of the measured elements within one stored dimension group of a view.
 * SaveDimensions loads the group, or starts an empty one with the id. It deletes the group's
 * dimensions that touch any measured element, creates one dimension per measurement, and saves the
 * group with the kept and new ids.
 */
using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// Draws measurements as dimensions in the repository's view and keeps them in one group, in
    /// place of the group's dimensions of the elements they measure; needs an open transaction.
    /// </summary>
    public class DimensionPersister
    {
        private readonly Guid _groupId;
        private readonly string _groupName;
        private readonly DimensionGroupEntityRepository _repository;

        public DimensionPersister(Guid groupId, string groupName, DimensionGroupEntityRepository repository)
        {
            _groupId = groupId;
            _groupName = groupName;
            _repository = repository;
        }

        public List<ElementId> SaveDimensions(IEnumerable<Measurement> measurements)
        {
            var view = (View)_repository.Element;
            var doc = view.Document;
            var group = _repository.Get(_groupId) ?? new DimensionGroupEntity { ID = _groupId };
            var drawn = measurements.Where(x => x != null).ToList();
            // A group dimension counts as stale if any of its references hits one of these
            // elements, even when it also measures others.
            var measured = new HashSet<int>(drawn.SelectMany(x => x.References).Select(x => x.ElementId.IntegerValue));
            // Stored ids that no longer resolve to a Dimension fall out here, so the save below
            // drops them from the group.
            var dimensions = group.DimensionIds.Select(x => doc.GetElement(new ElementId(x))).OfType<Dimension>().ToList();
            var old = dimensions.Where(x => x.References.Cast<Reference>().Any(r => measured.Contains(r.ElementId.IntegerValue))).ToList();
            if (old.Count > 0)
            {
                doc.Delete(old.Select(x => x.Id).ToList());
            }

            var ids = new List<ElementId>();
            foreach (var measurement in drawn)
            {
                var references = new ReferenceArray();
                measurement.References.ForEach(references.Append);
                ids.Add(doc.Create.NewDimension(view, measurement.Line, references).Id);
            }
            group.Name = _groupName;
            // For example, with stored ids [10, 11, 12], where 11 is stale and 12 no longer
            // exists, the group keeps 10 followed by the new ids.
            group.DimensionIds = dimensions.Except(old).Select(x => x.Id).Concat(ids).Select(x => x.IntegerValue).ToList();
            _repository.Save(group);
            return ids;
        }
    }
}
