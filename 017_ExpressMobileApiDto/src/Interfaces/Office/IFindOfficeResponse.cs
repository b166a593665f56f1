/*
 * Returns found offices together with a Coordinates point and an Address string, all settable.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.Office
{
  public interface IFindOfficeResponse
  {
    ICoordinates Coordinates { get; set; }
    IEnumerable<IOffice> Offices { get; set; }
    string Address { get; set; }
  }
}
