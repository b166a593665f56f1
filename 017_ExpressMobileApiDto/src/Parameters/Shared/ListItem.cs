/*
 * Plain id and name pair implementing IListItem, with no logic.
 */
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Parameters.Shared
{
    public class ListItem : IListItem
    {

        public int Id { get; set; }

        public string Name { get; set; }
    }
}
