/*
 * Declares a disposable per-bus scanner with Connect and Disconnect, a Connected flag, and Query,
 * which takes a scan mode and completes with an int; FoundItems exposes the results.
 */
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dorvodor.AutoId.Lite
{
    public interface IProtocolBusScan : IDisposable
    {
        List<AutoIdItem> FoundItems { get; }
        bool Connected { get; }

        void Connect();
        void Disconnect();
        Task<int> Query(AutoIdScanMode mode);
    }
}
