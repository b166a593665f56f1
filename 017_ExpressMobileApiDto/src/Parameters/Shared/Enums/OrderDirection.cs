/*
 * Sort direction, ascending or descending; zero has no name.
 */
namespace Express.MobileApi.Dto.Parameters.Shared.Enums
{
    public enum OrderDirection
    {
        Asc = 1,
        Desc = 2
    }
}
