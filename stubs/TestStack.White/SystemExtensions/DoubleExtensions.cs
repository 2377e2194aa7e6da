// Stand-in for TestStack.White's TestStack.White.SystemExtensions (not served here): the number checks the parts call.
namespace TestStack.White.SystemExtensions
{
    public static class DoubleExtensions
    {
        public static bool IsInvalid(this double value)
        {
            return double.IsNaN(value) || double.IsInfinity(value);
        }
    }
}
