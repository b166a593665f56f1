/*
 * Pulse rate bands Slow, Normal and Fast; Slow, being first, is the default.
 */
namespace galratro.domain
{
    public enum PulseCondition
    {
        Slow,
        Normal,
        Fast
    }
}
