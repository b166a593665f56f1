/*
 * Returns tracked offices as bare SiteCtlnums integers rather than full IOffice records.
 */
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Interfaces.Office
{
  public interface ITrackedOfficesResponse
  {
    IEnumerable<int> SiteCtlnums { get; }
  }
}
