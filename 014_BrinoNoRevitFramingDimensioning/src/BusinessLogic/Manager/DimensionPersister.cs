using Autodesk.Revit.DB;
using BrinoNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using BrinoNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrinoNo.Revit.FramingDimensioning.BusinessLogic.Manager
{
    /// <summary>
    /// Draws measurements as dimensions in the repository's view and keeps them as one group, in
    /// place of the dimensions the group held before; needs an open transaction.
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
            var old = group.DimensionIds.Select(x => new ElementId(x)).Where(x => doc.GetElement(x) != null).ToList();
            if (old.Count > 0)
            {
                doc.Delete(old);
            }

            var ids = new List<ElementId>();
            foreach (var measurement in measurements.Where(x => x != null))
            {
                var references = new ReferenceArray();
                measurement.References.ForEach(references.Append);
                ids.Add(doc.Create.NewDimension(view, measurement.Line, references).Id);
            }
            group.Name = _groupName;
            group.DimensionIds = ids.Select(x => x.IntegerValue).ToList();
            _repository.Save(group);
            return ids;
        }
    }
}
