/*
 * Temperature-reading device kinds; IR_42, being first, is the default value of this enum.
 */
namespace galratro.domain
{
    public enum BodyTemptureDevice
    {
        IR_42,
        IR_40,
        IR_20,
        Forehead
    }
}
