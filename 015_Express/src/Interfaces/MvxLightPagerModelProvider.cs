/*
 * Supplies a pager's view models by index, along with their Count.
 */
namespace Express.Interfaces
{
    public interface MvxLightPagerModelProvider<T>
    {
        T GetViewModel(int index);

        int Count { get; }
    }
}
