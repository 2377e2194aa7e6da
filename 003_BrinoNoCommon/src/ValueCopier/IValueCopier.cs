/*
 * Contract that copies from one object to another and returns a bool.
 */
namespace BrinoNo.Common.ValueCopier
{
    public interface IValueCopier<From,To>
    {
        bool Copy(From from, To to);
    }
}
