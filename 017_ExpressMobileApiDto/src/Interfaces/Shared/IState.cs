/*
 * A get-only id and name pair for a state, shaped like IListItem.
 */
namespace Express.MobileApi.Dto.Interfaces.Shared
{
    public interface IState
    {
        int Id { get; }
        string Name { get; }
    }
}
