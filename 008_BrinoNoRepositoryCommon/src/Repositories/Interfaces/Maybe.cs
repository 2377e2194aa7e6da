namespace BrinoNo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A value that may be missing: Some holds one, None holds none.
    /// </summary>
    public struct Maybe<T>
    {
        private Maybe(T value)
        {
            Value = value;
            HasValue = true;
        }

        public T Value { get; }

        public bool HasValue { get; }

        public static Maybe<T> None => default(Maybe<T>);

        public static Maybe<T> Some(T value)
        {
            return new Maybe<T>(value);
        }
    }
}
