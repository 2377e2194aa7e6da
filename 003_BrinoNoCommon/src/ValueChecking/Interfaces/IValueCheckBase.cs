/*
 * Contract that checks a value and holds a message about the check.
 */
namespace BrinoNo.Common.ValueChecking.Interfaces
{
    public interface IValueCheckBase<T>
    { 
        string CheckMessage { get; set; }
        bool CheckValue(T val);
    }
}
