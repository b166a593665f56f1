/*
 * Units for recorded values; mmHg is the only member, so it is the default.
 */
namespace galratro.application
{
    using System.Runtime.CompilerServices;

    public enum RecordUnit
    {
        mmHg
    }
}
