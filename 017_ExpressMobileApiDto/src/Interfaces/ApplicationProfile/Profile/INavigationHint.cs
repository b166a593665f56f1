/*
 * Read-only hint pairing a NavigationHint value with a Key and an optional first shift date.
 */
using System;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile
{
    public interface INavigationHint
    {
        NavigationHint NavigationHintValue { get; }
        string Key { get; }
        DateTime? FirstShiftDate { get; }
    }
}
