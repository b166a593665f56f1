/*
 * Returns settings as get-only ISetting key-value pairs.
 */
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Interfaces.Settings
{
    public interface ISettingsResponse
    {
        IEnumerable<ISetting> Settings { get; }
    }
}
