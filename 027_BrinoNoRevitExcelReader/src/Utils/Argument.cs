/*
 * Holds one value fixed at construction and returns it unchanged through IArgument<T>.
 */
namespace BrinoNo.Revit.ExcelReader.Utils
{
    class Argument<T> : IArgument<T>
    {
        private T _value;

        public Argument(T value)
        {
            _value = value;
        }

        /// <summary>
        /// Explicit implementation, so Value is reachable only through an IArgument&lt;T&gt;
        /// reference.
        /// </summary>
        T IArgument<T>.Value
        {
            get
            {
                return _value;
            }
        }
    }
}
