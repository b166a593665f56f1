/*
 * Outcome of a filter screen: Cancel or Apply.
 */
namespace Express.Messages
{
    public enum FilterAction
    {
        Cancel,
        Apply
    }
}
