/*
 * Checks ViewBoxFilter. Elements with no owner view and those owned by the filter's view pass,
 * while elements owned by another view and element types are rejected. A null element passes, and
 * so does any element checked against a view that belongs to no document.
 */
using Autodesk.Revit.DB;
using BrinoNo.Revit.SmartAssemblies.TMP.ToExtensions;
using Xunit;

namespace BrinoNo.Tests
{
    public class SmartAssembliesTests
    {
        [Fact]
        public void ViewBoxFilterAllowsOnlyElementsShownInItsView()
        {
            var doc = new Document();
            var plan = doc.LoadElement(new View());
            var section = doc.LoadElement(new View());
            var beam = doc.LoadElement(new Element());
            var planNote = doc.LoadElement(new Element { OwnerViewId = plan.Id });
            var sectionNote = doc.LoadElement(new Element { OwnerViewId = section.Id });
            var beamType = doc.LoadElement(new ElementType());

            // The filter is built on the plan, so only elements owned by the plan, and elements
            // owned by no view, are expected to pass.
            var filter = new ViewBoxFilter(plan);

            Assert.True(filter.Allow(beam));
            Assert.True(filter.Allow(planNote));
            Assert.False(filter.Allow(sectionNote));
            Assert.False(filter.Allow(beamType));
        }

        [Fact]
        public void ViewBoxFilterAllowsWhatItCannotJudge()
        {
            var doc = new Document();
            var plan = doc.LoadElement(new View());
            // This view is never loaded into a document, so the filter has no document to judge
            // against and lets the element through.
            var detached = new View();

            Assert.True(new ViewBoxFilter(plan).Allow(null));
            Assert.True(new ViewBoxFilter(detached).Allow(doc.LoadElement(new Element())));
        }
    }
}
