// Stand-in for Revit's Autodesk.Revit.DB.FaceArrayIterator: walks the faces of a FaceArray.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FaceArrayIterator : IEnumerator
    {
        private readonly List<Face> _faces;
        private int _index = -1;

        internal FaceArrayIterator(IEnumerable<Face> faces) { _faces = new List<Face>(faces); }

        public object Current => _index >= 0 && _index < _faces.Count ? _faces[_index] : null;

        public bool MoveNext() => ++_index < _faces.Count;

        public void Reset() => _index = -1;
    }
}
