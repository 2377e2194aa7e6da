namespace BrinoNo.Repository.Data.Factory.Interfaces
{
    public interface IFactory<T>
    {
        T Construct();
    }

    public interface IFactory<T, THelper>
    {
        /// <summary>
        /// The repositories pass a file path as the helper.
        /// </summary>
        T Construct(THelper helper);
    }
}
