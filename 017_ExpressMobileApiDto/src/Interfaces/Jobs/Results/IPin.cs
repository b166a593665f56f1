/*
 * Map pin grouping jobs at one coordinate and zip, with NumberOfResults given as a separate count.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Jobs.Results
{
    public interface IPin
    {
        ICoordinates Coordinates { get; }
        int NumberOfResults { get; }
        string Zip { get; }
        IEnumerable<IJobResponse> Jobs { get; }
    }
}
