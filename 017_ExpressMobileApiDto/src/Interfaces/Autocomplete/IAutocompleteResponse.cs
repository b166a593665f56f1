/*
 * Read-only list of string results for an autocomplete query.
 */
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Interfaces.Autocomplete
{
    public interface IAutocompleteResponse
    {
        List<string> Results { get; }
    }
}
