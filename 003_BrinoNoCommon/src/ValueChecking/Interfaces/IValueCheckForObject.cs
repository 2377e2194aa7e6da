namespace BrinoNo.Common.ValueChecking.Interfaces
{
    /// <summary>
    /// Value check for untyped values, such as text typed by the user or a value read from the API.
    /// </summary>
    public interface IValueCheckForObject : IValueCheckBase<object>
    {
    }
}
