/*
 * SQLite cache row holding one state list as a text blob, keyed by country id.
 */
using System.Collections.Generic;
using System.Linq;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Parameters.Shared;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Core.Services.Persistence.Models.Lookup
{
    public class SQLiteStateResponse : IStateResponse
    {
        public SQLiteStateResponse() { }

        /// <summary>
        /// Copies only Id and Name into new State objects. CountryId is left at 0, so it has to be
        /// set separately, or every list shares key 0.
        /// </summary>
        public SQLiteStateResponse(Express.MobileApi.Dto.Interfaces.Lookup.IStateResponse stateResponse)
        {
            StatesValue = stateResponse.States.Select(c => new State { Id = c.Id, Name = c.Name }).ToList();
        }

        [PrimaryKey]

        public int CountryId { get; set; }

        [TextBlob("StatesBlobbed")]
        public List<State> StatesValue { get; set; }

        public string StatesBlobbed { get; set; }

        /// <summary>
        /// Builds a new list on each read and throws if StatesValue is null.
        /// </summary>
        public List<Express.MobileApi.Dto.Interfaces.Shared.IState> States => StatesValue.Cast<Express.MobileApi.Dto.Interfaces.Shared.IState>().ToList();
    }
}
