namespace BrinoNo.BimCore.Models.Parameters
{
    /// <summary>
    /// Describes one parameter column; descriptors with the same Guid describe the same parameter.
    /// </summary>
    public class ParamInfo
    {
        public string Guid { get; set; }

        public string Name { get; set; }

        public override bool Equals(object obj)
        {
            return obj is ParamInfo other && other.Guid == Guid;
        }

        public override int GetHashCode()
        {
            return (Guid ?? string.Empty).GetHashCode();
        }
    }
}
