// Stand-in for Revit's Autodesk.Revit.DB.BindingMap: the project parameters of a document, each definition with its binding; bound elements carry the parameter, also those made later.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class BindingMap
    {
        private readonly Document _document;
        private readonly List<KeyValuePair<Definition, Binding>> _bindings = new List<KeyValuePair<Definition, Binding>>();

        internal BindingMap(Document document) { _document = document; }

        public int Size => _bindings.Count;

        public bool IsEmpty => _bindings.Count == 0;

        public bool Contains(Definition key) => IndexOf(key) >= 0;

        public Binding get_Item(Definition key)
        {
            int index = IndexOf(key);
            return index < 0 ? null : _bindings[index].Value;
        }

        public bool Insert(Definition key, Binding item) => Insert(key, item, null);

        /// <summary>
        /// Binds a definition that is not bound yet; every element of the binding's categories gets
        /// the parameter. False when the definition is already bound (ReInsert changes a binding).
        /// </summary>
        public bool Insert(Definition key, Binding item, ForgeTypeId groupTypeId)
        {
            if (key == null || !(item is ElementBinding) || Contains(key)) return false;
            _document.CheckModifiable();
            if (groupTypeId != null) key.SetGroupTypeIdInternal(groupTypeId);
            Bind(key, item);
            return true;
        }

        public bool ReInsert(Definition key, Binding item, ForgeTypeId groupTypeId)
        {
            if (key == null || !(item is ElementBinding)) return false;
            int index = IndexOf(key);
            if (index < 0) return Insert(key, item, groupTypeId);
            _document.CheckModifiable();
            KeyValuePair<Definition, Binding> old = _bindings[index];
            Unbind(old, (ElementBinding)item);
            _bindings[index] = new KeyValuePair<Definition, Binding>(old.Key, item);
            _document.RecordUndo(() => _bindings[_bindings.FindIndex(b => ReferenceEquals(b.Key, old.Key))] = old);
            if (groupTypeId != null) old.Key.SetGroupTypeIdInternal(groupTypeId);
            foreach (Element element in _document.AllElements.ToList()) ApplyTo(element);
            return true;
        }

        public bool Remove(Definition key)
        {
            int index = IndexOf(key);
            if (index < 0) return false;
            _document.CheckModifiable();
            KeyValuePair<Definition, Binding> old = _bindings[index];
            _bindings.RemoveAt(index);
            Unbind(old, null);
            _document.RecordUndo(() => _bindings.Insert(index, old));
            return true;
        }

        /// <summary>
        /// Gives the element the parameters bound to its category that it does not carry yet.
        /// </summary>
        internal void ApplyTo(Element element)
        {
            foreach (KeyValuePair<Definition, Binding> binding in _bindings)
            {
                if (!((ElementBinding)binding.Value).AppliesTo(element)) continue;
                if (element.GetOrderedParametersInternal().Any(p => SameDefinition(p.Definition, binding.Key))) continue;
                element.AddParameter(binding.Key, StorageTypeOf(binding.Key.GetDataType()));
            }
        }

        internal static StorageType StorageTypeOf(ForgeTypeId dataType)
        {
            string id = dataType?.TypeId ?? string.Empty;
            if (id.Length == 0 || id.Contains("spec.string") || id.Contains(":url") || id.Contains(":multilineText")) return StorageType.String;
            if (id.Contains("spec.bool") || id.Contains("spec.int")) return StorageType.Integer;
            if (id.Contains("spec.reference") || id.StartsWith("autodesk.revit.category")) return StorageType.ElementId;
            return StorageType.Double;
        }

        private void Bind(Definition key, Binding item)
        {
            var entry = new KeyValuePair<Definition, Binding>(key, item);
            _bindings.Add(entry);
            _document.RecordUndo(() => { _bindings.Remove(entry); Unbind(entry, null); });
            foreach (Element element in _document.AllElements.ToList()) ApplyTo(element);
        }

        private void Unbind(KeyValuePair<Definition, Binding> entry, ElementBinding keep)
        {
            foreach (Element element in _document.AllElements.ToList())
            {
                if (keep != null && keep.AppliesTo(element)) continue;
                foreach (Parameter parameter in element.GetOrderedParametersInternal().Where(p => SameDefinition(p.Definition, entry.Key)).ToList())
                    element.RemoveParameter(parameter);
            }
        }

        private int IndexOf(Definition key) => key == null ? -1 : _bindings.FindIndex(b => SameDefinition(b.Key, key));

        private static bool SameDefinition(Definition a, Definition b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (a is ExternalDefinition ea && b is ExternalDefinition eb) return ea.GUID == eb.GUID;
            return a != null && b != null && !(a is InternalDefinition ia && ia.BuiltInParameter != BuiltInParameter.INVALID) && a.Name == b.Name
                && !(b is InternalDefinition ib && ib.BuiltInParameter != BuiltInParameter.INVALID);
        }
    }
}
