// Stand-in for the viewer element Revit draws for a section view (category Viewers, named as its view): moving or turning it moves or turns the view.
namespace Autodesk.Revit.DB
{
    internal class SectionViewer : Element
    {
        internal SectionViewer(ViewSection view)
        {
            SetCategoryInternal(BuiltInCategory.OST_Viewers);
            ViewId = view.Id;
        }

        internal ElementId ViewId { get; }

        internal ViewSection View => Document?.GetElement(ViewId) as ViewSection;

        public override string Name { get => View?.Name ?? base.Name; set { } }

        internal override bool DependsOn(ElementId id) => ViewId == id;
    }
}
