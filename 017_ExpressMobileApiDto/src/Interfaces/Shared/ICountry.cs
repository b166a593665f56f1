/*
 * A settable id and name pair for a country.
 */
namespace Express.MobileApi.Dto.Interfaces.Shared
{
    public interface ICountry
    {
        int Id { get; set; }
        string Name { get; set; }
    } 
}
