/*
 * Read-only record of a mobile user's last activity; Pid may be null.
 */
using System;

namespace Express.MobileApi.Dto.Interfaces.Activity
{
    public interface IActiveUser
    {
        int MobileUserId { get; }
        int? Pid { get; }
        DateTime LastActivityAt { get; }
    }
}
