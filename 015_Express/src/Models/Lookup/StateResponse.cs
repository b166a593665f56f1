/*
 * Holds the state lookup list. The converter makes Newtonsoft.Json create each IState entry as a
 * concrete State, since an interface cannot be instantiated.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.Lookup
{
    public class StateResponse : IStateResponse
    {

        [JsonConverter(typeof(InterfaceListTypeConverter<IState, State>))]
        public List<IState> States { get; set; }
    }
}
