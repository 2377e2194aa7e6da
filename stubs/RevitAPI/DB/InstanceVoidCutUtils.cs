// Stand-in for Revit's Autodesk.Revit.DB.InstanceVoidCutUtils: which elements a void family instance may cut.
namespace Autodesk.Revit.DB
{
    public static class InstanceVoidCutUtils
    {
        /// <summary>
        /// Host objects (walls, floors, roofs) and family instances can be cut by a void instance.
        /// </summary>
        public static bool CanBeCutWithVoid(Element element) => element is HostObject || element is FamilyInstance;

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Element, System.Collections.Generic.List<ElementId>> Cuts =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Element, System.Collections.Generic.List<ElementId>>();

        public static bool InstanceVoidCutExists(Element element, Element cuttingInstance) =>
            Cuts.TryGetValue(element, out var cuts) && cuts.Contains(cuttingInstance.Id);

        public static void AddInstanceVoidCut(Document document, Element element, Element cuttingInstance)
        {
            document.CheckModifiable();
            if (!CanBeCutWithVoid(element) || InstanceVoidCutExists(element, cuttingInstance))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be cut by the instance.", nameof(element));
            var cuts = Cuts.GetOrCreateValue(element);
            cuts.Add(cuttingInstance.Id);
            document.RecordUndo(() => cuts.Remove(cuttingInstance.Id));
        }
    }
}
