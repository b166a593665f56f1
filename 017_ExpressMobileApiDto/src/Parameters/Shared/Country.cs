/*
 * Plain id and name pair implementing ICountry, with no logic.
 */
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Parameters.Shared
{
    public class Country : ICountry
    {

        public int Id { get; set; }

        public string Name { get; set; }
    }
}
