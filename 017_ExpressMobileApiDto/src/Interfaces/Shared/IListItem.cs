/*
 * A get-only id and name pair for generic list entries.
 */
namespace Express.MobileApi.Dto.Interfaces.Shared
{
    public interface IListItem
    {
        int Id { get; }
        string Name { get; }
    }
}
