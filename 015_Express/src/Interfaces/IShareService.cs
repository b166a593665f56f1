/*
 * Sharing entry points for job offers, offices, pay statements and the app link. The job offer and
 * app link variants also need an IDataContext.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Office;

namespace Express.Interfaces
{
    public interface IShareService
    {
        Task ShareJobOfferWithJobResponse(IEnumerable<IJobResponse> offer, IDataContext dataContext);

        Task ShareOfficesAsync(IEnumerable<IOffice> offices);

        /// <summary>
        /// Pay statement sharing is synchronous, unlike the other three methods.
        /// </summary>
        void SharePayStatement(PayStatement payStatement);

        Task ShareAppLink(IDataContext dataContext);
    }
}
