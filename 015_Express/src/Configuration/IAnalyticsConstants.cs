/*
 * Supplies the maximum length allowed for an analytics custom dimension.
 */
namespace Express.Configuration
{
    public interface IAnalyticsConstants
    {
        int MaximumCustomDimensionLength { get; }
    }
}
