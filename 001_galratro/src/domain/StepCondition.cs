/*
 * Step goal status Normal, NotReached or Reached; Normal, being first, is the default.
 */
namespace galratro.domain
{
    public enum StepCondition
    {
        Normal,
        NotReached,
        Reached
    }
}
