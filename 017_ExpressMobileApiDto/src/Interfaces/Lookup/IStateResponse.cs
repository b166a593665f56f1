/*
 * Wraps the list of IState items returned by a state lookup.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Lookup
{
    public interface IStateResponse
    {
        List<IState> States { get; }
    }
}
