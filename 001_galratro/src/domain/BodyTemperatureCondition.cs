/*
 * Body temperature bands Low, Normal and High; Low, being first, is the default value.
 */
namespace galratro.domain
{
    public enum BodyTemperatureCondition
    {
        Low,
        Normal,
        High
    }
}
