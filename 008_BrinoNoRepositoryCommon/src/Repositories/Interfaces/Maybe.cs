namespace BrinoNo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A value that may be absent.
    /// </summary>
    public class Maybe<T>
    {
        private Maybe(T value)
        {
            Value = value;
        }

        public T Value { get; }

        /// <summary>
        /// Tests against null, so Some(null) reports no value, just like None.
        /// </summary>
        public bool HasValue => Value != null;

        public static Maybe<T> Some(T value) => new Maybe<T>(value);

        public static Maybe<T> None => new Maybe<T>(default(T));
    }
}
