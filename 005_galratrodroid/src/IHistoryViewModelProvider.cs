/*
 * Lets a host activity hand its history view model to attached fragments.
 */
namespace galratro.droid
{
    public interface IHistoryViewModelProvider
    {
        object model { get; }
    }
}
