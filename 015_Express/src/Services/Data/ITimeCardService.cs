/*
 * Reads and updates time cards through Response-wrapped calls. It also reads or deletes a time
 * card in the local database by job details key and week start. UpdateTimeCard takes separate
 * cache parameters alongside the update parameters.
 */
using System;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Data
{
    public interface ITimeCardService
    {
        Task<Response<ITimeCard>> GetTimeCard(TimeCardParams parameters, 
            CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response<ITimeCard>> UpdateTimeCard(UpdatedTimeCardParams updateParameters, 
            TimeCardParams cacheParameters);

        Task<ITimeCard> GetTimeCardFromDatabase(string jobDetailsKey, DateTime beginningOfWeek);

        Task DeleteTimeCardFromDatabase(string jobDetailsKey, DateTime beginningOfWeek);
    }
}
