/*
 * Timestamp-based validity check by key; inTime defaults to 0 when checking an entry.
 */
using System;

namespace Express.Services.Data
{
    public interface ICacheValidationService
    {
        void UpdateEntry(string key, DateTime value);

        bool CheckIfValid(string key, int inTime = 0);

        void InvalidateAll();
    }
}
