/*
 * Checks that a request DTO's Endpoint puts only properties set away from their defaults into the
 * query, with spaces escaped as %20, and is the bare path when none are set.
 */
using Express.MobileApi.Dto.Parameters.Autocomplete;
using Xunit;

namespace Express.Tests
{
    public class DtoQueryTests
    {
        [Theory]
        [InlineData("fork lift", 5, "api/autocomplete/skills?parameters.Query=fork%20lift&parameters.Limit=5")]
        [InlineData(null, 0, "api/autocomplete/skills")]
        public void GetRequestPutsOnlyChangedPropertiesInItsQuery(string query, int limit, string endpoint)
        {
            Assert.Equal(endpoint, new AutocompleteSkillsParams { Query = query, Limit = limit }.Endpoint);
        }
    }
}
