/*
 * Holds an entry's Guid and Name, with equality and hashing keyed on Guid alone, so entries with
 * differing names but the same Guid compare equal.
 */
using System;

namespace BrinoNo.CommonControls.DTO
{
    public class EntryGuidAndName : IEquatable<EntryGuidAndName>
    {
        public string Guid { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return Name + " - " + Guid;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EntryGuidAndName);
        }

        public bool Equals(EntryGuidAndName other)
        {
            // Name is ignored, and two null Guids also count as equal.
            return other != null && Guid == other.Guid;
        }

        public override int GetHashCode()
        {
            // A null Guid hashes to 0, matching Equals treating null Guids as equal.
            return Guid?.GetHashCode() ?? 0;
        }
    }
}
