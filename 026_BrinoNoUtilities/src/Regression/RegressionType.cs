/*
 * Lists the regression curve kinds a caller can choose: linear, logarithmic and power.
 */
namespace BrinoNo.Utilities.Regression
{
    public enum RegressionType
    {
        Linear,
        Logarithmic,
        Power
    }
}
